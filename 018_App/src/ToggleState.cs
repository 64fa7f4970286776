namespace App
{
    /// <summary>
    /// Whether a package build runs its optional step.
    /// </summary>
    public enum ToggleState
    {
        Inactive = 0,
        Active = 1,
    }
}
