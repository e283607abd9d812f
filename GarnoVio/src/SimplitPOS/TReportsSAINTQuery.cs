/*
 * Holds the SQL text templates for syncing report formats. Each is a static property with @_
 * placeholders that callers fill by string substitution before running it. GetValidateFormat is a
 * three-statement batch returning three result sets, so readers index them by position.
 * TranDeleteReport removes a format's layout rows, its TABLAS170 link and its header in one batch.
 * TranExistReport counts rows in REPORTES_SAINT, and TranInsertReport adds one.
 */
namespace GarnoVio.SimplitPOS
{
    public static class TReportsSAINTQuery
    {
        public static string GetValidateFormat
        {
            get
            {
                // ColumnName cuts off the format name plus one separator character: with ArchNom
                // 'Abc' and column 'Abc_Code', SUBSTRING starts at position 5 and yields 'Code'.
                // The three layout values are picked by SQL type name, and a type absent from a
                // CASE yields NULL. nColTamPos is the matching REPINFOCNT counter plus one, and
                // nColTamFmt is a fixed width per type, such as 6 for smallint and 11 for int.
                return @"
                        SELECT  
                                T.TABNAME,
                                T.CAMPO1
                        FROM    [dbo].[DBTABLES] T
                        WHERE   T.TABNAME IN (
                                                'BASE_DATOS',
                                                'FECHA_INVENTARIO',
                                                'ESTACION_DEFECTO'
                                                ) 
                        ORDER BY CASE T.TABNAME WHEN 'BASE_DATOS' THEN 1
                                                    WHEN 'FECHA_INVENTARIO' THEN 2
                                                    WHEN 'ESTACION_DEFECTO' THEN 3
                                                    END
                          ;  

                        SELECT sc.name AS [COLUMN_NAME],
	                            st.name AS [DATA_TYPE],
	                            COLUMNPROPERTY(sc.id, sc.name, 'PRECISION') AS CHARACTER_MAXIMUM_LENGTH,
	                            COLUMNPROPERTY(sc.id, sc.name, 'SCALE') AS NUMERIC_SCALE
                        FROM   syscolumns sc
	                        INNER JOIN sysobjects so ON sc.id = so.id
	                        INNER JOIN systypes st ON st.xtype = sc.xtype AND sc.xtype = st.xtype
                        WHERE  so.name = @_NameFormat
                          ;

                        SELECT	CONVERT(smallint, trpInfHd.IdTip) AS IdTipoRep,
		                            trpInfHd.Archivo AS RepoFormato, 
		                            t170.ArchNom  COLLATE SQL_Latin1_General_Cp850_CI_AS AS FormatName,
		                            --CHARACTER_MAXIMUM_LENGTH,
		                            --NUMERIC_SCALE,  
                                    SUBSTRING(sc.name, LEN(t170.ArchNom) + 2,LEN(sc.name)) COLLATE SQL_Latin1_General_Cp850_CI_AS AS ColumnName,
		                            CASE
				                            WHEN st.name = 'varchar' THEN TC.FTipo1
				                            WHEN st.name = 'char' THEN TC.FTipo1
				                            WHEN st.name = 'smallint' THEN TC.FTipo2
				                            WHEN st.name = 'int' THEN TC.FTipo2
				                            WHEN st.name = 'decimal' THEN TC.FTipo3
				                            WHEN st.name = 'tinyint' THEN TC.FTipo2
				                            WHEN st.name = 'datetime' THEN TC.FTipo4
				                            WHEN st.name = 'time' THEN TC.FTipo4
		                            END AS nColTipo,
		                            CASE
				                            --WHEN t078.CmpTvm = 'I' THEN 101
				                            --WHEN t078.CmpTvm = 'f' THEN 102
				                            WHEN st.name = 'varchar' THEN LEFT(trpInfCt.Logicos, @_CampoInicioLogicos - 1)
				                            WHEN st.name = 'char' THEN LEFT(trpInfCt.Logicos, @_CampoInicioLogicos - 1)
				                            WHEN st.name = 'smallint' THEN trpInfCt.Enteros + 1
				                            WHEN st.name = 'int' THEN trpInfCt.Enteros + 1
				                            WHEN st.name = 'decimal' THEN trpInfCt.Decimales + 1
				                            WHEN st.name = 'tinyint' THEN trpInfCt.Logicos + 1 --REVISAR
				                            WHEN st.name = 'datetime' THEN trpInfCt.Fechas + 1  
				                            WHEN st.name = 'time' THEN trpInfCt.Fechas + 1
		                            END AS nColTamPos,
		                            CASE
				                            WHEN st.name = 'varchar' THEN CHARACTER_MAXIMUM_LENGTH
				                            WHEN st.name = 'char' THEN CHARACTER_MAXIMUM_LENGTH
				                            WHEN st.name = 'smallint' THEN 6
				                            WHEN st.name = 'int' THEN 11
				                            WHEN st.name = 'decimal' THEN 21 --ESTO ESTÁ MAL HAY QUE MODIFICAR REPOINFOCOLUMNAS
				                            WHEN st.name = 'tinyint' THEN 1 --REVISAR
				                            WHEN st.name = 'datetime' THEN 26  
				                            WHEN st.name = 'time' THEN 26
		                            END AS nColTamFmt
                        FROM   syscolumns sc
	                        INNER JOIN sysobjects so ON sc.id = so.id 
	                        INNER JOIN systypes st ON st.xtype = sc.xtype AND sc.xtype = st.xtype
                            INNER JOIN
		                        [dbo].[TABFTYPES] TC
		                        ON  TC.FTipo1 = TC.FTipo1 OR TC.FTipo2 = TC.FTipo2 OR TC.FTipo3 = TC.FTipo3 OR TC.FTipo4 = TC.FTipo4
		                        INNER JOIN
		                        [dbo].[REPINFOHDR] trpInfHd
		                        ON  trpInfHd.Descrip = 'Formatos para importar'
		                        INNER JOIN 
		                        [dbo].[TABLAS170] t170 
		                        ON  t170.ArchSaint = trpInfHd.Archivo AND t170.ArchNom = @_NameFormat
		                        INNER JOIN
		                        [dbo].[REPINFOCNT] trpInfCt
		                        ON  trpInfCt.IdArchSaint = trpInfHd.IdTip
		                        --LEFT JOIN
		                        --[dbo].[TABLAS078] t078
		                        --ON	t078.RifCed = t170.ArchPro AND
                                --    t078.CmpTab = 170
                        WHERE  so.name = @_NameFormat
                        ORDER BY ColumnName
                          ;   
                        ";
            }
        }

        /// <summary>
        /// Delete order matters: the first two statements find the header through subqueries on
        /// REPINFOHDR, so the header row goes last. Removing it first would leave those subqueries
        /// empty and the child rows in place. TOP 1 ties each child delete to a single header even
        /// when several match.
        /// </summary>
        public static string TranDeleteReport
        {
            get
            {
                return @"
                        --ELIMINAMOS UN REGISTRO
                        DELETE FROM [IxraLix2022].[dbo].[REPINFOCNT] WHERE [IdArchSaint] IN (SELECT TOP 1 IdTip FROM [IxraLix2022].[dbo].[REPINFOHDR] WHERE Descrip = 'Formatos para importar' AND Archivo = @_FormatName)
                        DELETE FROM [IxraLix2022].[dbo].[TABLAS170] WHERE [ArchSaint] IN (SELECT TOP 1 Archivo FROM [IxraLix2022].[dbo].[REPINFOHDR] WHERE Descrip = 'Formatos para importar' AND Archivo = @_FormatName)
                        DELETE FROM [IxraLix2022].[dbo].[REPINFOHDR] WHERE [Descrip] = 'Formatos para importar' AND [Archivo] = @_FormatName
                        ;
                        ";
            }
        }

        /// <summary>
        /// Returns the number of REPORTES_SAINT rows whose Nombre equals the format name; the
        /// caller reads this as a scalar.
        /// </summary>
        public static string TranExistReport
        {
            get
            {
                return @"
                        --VERIFICAMOS SI EXISTE EN LA TABLA DE SIMPLITPOS
                        SELECT COUNT(*) FROM [dbo].[REPORTES_SAINT] WHERE [Nombre] = @_FormatName
                        ;
                        ";
            }
        }

        public static string TranInsertReport
        {
            get
            {
                return @"

                        --INSERTAMOS EN SIMPLITPOS
                        INSERT INTO [dbo].[REPORTES_SAINT] 
                                ([IdRep],
                                [Nombre],
                                [Tipo],
                                [Ok],
                                [Mensaje],
                                [Impresora],
                                [Monitor],
                                [FileDate],
                                [Formato])
                        VALUES  (NEWID(),
                                @_FormatName,
		                        @_IdTipoReport,
		                        @_Ok,
		                        @_Mensaje,
                                @_Impresora,
                                @_Monitor,
                                @_FileDate,
                                @_FileStream)
                        ;
                        ";
            }
        }
    }
}
