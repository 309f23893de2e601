namespace desktoptodo
{
    /// <summary>
    /// Texts shared by the dialogs.
    /// </summary>
    public static class Constant
    {
        // Empty-name warning of NavigationItemDialog.
        public const string NAM_EMPTY_MESSAGE = "Please enter a name.";
        public const string NAM_EMPTY_CAPTION = "Name is empty";
    }
}
