namespace GarnoVio.SimplitPOS.DAL.Argument
{
    /// <summary>
    /// Names PermissonDAL uses for the permission sections: the placeholders that PermissonQuery carries,
    /// the key of each section (the module column of its row), and the ids and names of the policies,
    /// report policies, printer and loaded document that it adds when they are missing.
    /// </summary>
    public static class Argument
    {
        public const string ArgCon = "@@ArgCon";
        public const string Id = "@@Id";
        public const string Module = "@@Module";
        public const string PermissonSP = "@@PermissonSP";

        public const string Level_Doc = "Level_Doc";
        public const string Level_LoadDoc = "Level_LoadDoc";
        public const string Level_CashBox = "Level_CashBox";
        public const string Dashboard_PolitcKey = "Dashboard_Politc";
        public const string Printer_Politc = "Printer_Politc";

        public const string Sale = "sale";
        public const string Sale_Name = "Ventas";
        public const string AdminProduct = "adminProduct";
        public const string AdminProduct_Name = "Administrar productos";
        public const string ByDay = "byDay";
        public const string Customer = "customer";
        public const string Report = "report";
        public const string Report_SaleForProduct = "saleForProduct";
        public const string Report_SaleForBranch = "saleForBranch";
        public const string Report_SaleForUser = "saleForUser";
        public const string Report_SaleByDate = "saleByDate";

        public const string Printer_B = "B";
        public const string Printer_Name = "Impresora";

        public const string DocumentFourth = "4";
        public const string invoice = "Factura";
    }
}
