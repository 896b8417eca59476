namespace com.solredex
{
    /// <summary>
    /// A task tag shown by label_itemadapter.
    /// </summary>
    public class LTag
    {
        public string TagName { get; set; }
    }
}
