namespace OBTAVEL.Linker
{
    /// <summary>
    /// Type of the lm/lw fields the linker subclasses add. Holds nothing.
    /// </summary>
    public class LinkerWarning
    {
    }
}
