namespace GarnoVio.Project
{
    /// <summary>
    /// Kind of a catalogue item: IK is a stocked (inventory) item, the only kind with stock per
    /// warehouse.
    /// </summary>
    public enum ProductItemType
    {
        IK = 0,
        Service = 1
    }

    /// <summary>
    /// Tax flag of a catalogue item: only a non-exempt item carries taxes.
    /// </summary>
    public enum ProductItem
    {
        NoExempt = 0,
        Exempt = 1
    }
}
