namespace InstInterface
{
    /// <summary>
    /// One product's installation, as the actions see it.
    /// </summary>
    public interface IProductInstallInstruction
    {
        ProductDescription ProductDescription { get; }
    }
}
