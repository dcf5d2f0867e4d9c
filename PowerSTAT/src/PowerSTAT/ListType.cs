namespace PowerSTAT
{
    /// <summary>
    /// Editor opened for one column of a property row. A row's Tag lists one value per column,
    /// separated by '~' (for example "0~2"); 0 means the column is not editable.
    /// </summary>
    public enum ListType
    {
        Text = 1,       // in-place text box
        ListBox = 2,    // drop-down list filled by LoadListBox
        Apps = 3        // file dialog, the chosen path goes to SetChosenFilePath
    }
}
