using System;

public class ListItemSelectorAttribute : Attribute
{
    /// <summary>
    /// Stored as a plain string, so renaming the referenced member won't update it.
    /// </summary>
    public string SetSelectedMethod;

    /// <summary>
    /// An expression for the value a new list item takes, such as "@UnityEngine.Color.yellow".
    /// </summary>
    public string GlobalValueGetter;

    public ListItemSelectorAttribute(string globalValueGetter = null)
    {
        GlobalValueGetter = globalValueGetter;
    }
}
