/*
 * Holds a T-SQL script, exposed through a static property, that creates the MO_USUARI_correl table
 * keyed by Codigo.
 */
namespace GarnoVio.SimplitPOS.Query
{
    public class Correlative
    {
        public Correlative()
        {
        }

        /// <summary>
        /// The script checks for no existing table, so running it when the table is already there
        /// fails. The clustered primary key with IGNORE_DUP_KEY OFF makes any insert of a repeated
        /// Codigo raise an error.
        /// </summary>
        public static string CreateTableUser => @"
            CREATE TABLE [dbo].MO_USUARI_correl(
                [Codigo] [varchar](50) NOT NULL,
                [Descripcion] [varchar](50) NOT NULL,
                [Tipo] [varchar](50) NOT NULL,
                [Correlativo] [int] NOT NULL,
                [CaiSerie] [varchar](50) NOT NULL,
                [CaiRangoG] [varchar](100) NOT NULL,
                [CaiRangoR] [varchar](100) NOT NULL,
                [CaiRangoA] [varchar](100) NOT NULL,
                [FechaActivacion] [datetime] NULL,
                [Status] [varchar](1) NOT NULL,
                [UltimoUso] [varchar](1) NULL,
                [Ocupado] [varchar](1) NULL,
             CONSTRAINT [PK_USUARI_correl] PRIMARY KEY CLUSTERED 
            (
                [Codigo] ASC
            )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
            ) ON [PRIMARY]
            ";

    }
}
