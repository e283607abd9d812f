/*
 * Holds SQL text in static properties: a tax column list with aliases, and an ALTER TABLE template
 * that TAdd_Field_GarnoVio_FechaAct expands once per table name.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Sql
{
    public class TaxesSQL
    {
        public TaxesSQL()
        {

        }

        /// <summary>
        /// Ends with a trailing space and has no FROM clause, so more SQL can be appended directly.
        /// </summary>
        public static string GetTaxes
        {
            get =>
                 "Select " +
                 "ID, " +
                 "CodigDepa As Cdep, " +
                 "CodigCate As Cat, " +
                 "CodigFami As Cfam, " +
                 "Abrebrea As Impuesto, " +
                 "PorceIva, " +
                 "PorceRecargo, " +
                 "PorceRetencion ";

        }
    }

    public class InitTables
    {
        public InitTables()
        {

        }

        public static string GarnoVio_Add_Field_GarnoVio_FechaAct
        {

            // WITH VALUES also writes the GETDATE() default into rows that already exist.
            get => "ALTER TABLE [GarnoVio].[dbo].[{0}] " +
                "ADD [FechaAct] DATETIME NULL " +
                "CONSTRAINT DF_{0}_FechaAct DEFAULT GETDATE() WITH VALUES;";
        }

        /// <summary>
        /// Yields one statement per name, in order, replacing each {0} in both the table and the
        /// constraint name. Nothing is built until the result is enumerated, and an empty array
        /// yields nothing.
        /// </summary>
        public static IEnumerable<string> TAdd_Field_GarnoVio_FechaAct(params string[] sTables)
        {
            foreach (string table in sTables)
                yield return GarnoVio_Add_Field_GarnoVio_FechaAct.Replace("{0}", table);
        }

    }
}
