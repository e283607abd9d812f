namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>User types (User.TipoUser).</summary>
    public enum UsuarioEnum
    {
        Admin = 0,
        Seller = 1,
        Cashier = 2
    }
}
