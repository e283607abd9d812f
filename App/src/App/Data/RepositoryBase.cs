namespace App.Data
{
    /// <summary>
    /// Base of the item groups (Repository&lt;T&gt;) that PagedFilter hands out.
    /// </summary>
    internal abstract class RepositoryBase
    {
    }
}
