using System;

public class ListItemSelectorAttribute : Attribute
{
    /// <summary>
    /// Stored as a plain string, so renaming the referenced member won't update it.
    /// </summary>
    public string SetSelectedMethod;
}
