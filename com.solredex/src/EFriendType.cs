namespace com.solredex
{
    /// <summary>
    /// List kind passed to friend_adapter as its state: 2 marks new entries as "新关注" (the
    /// follow lists); fans_fragment passes 3 for "新粉丝".
    /// </summary>
    public enum EFriendType
    {
        GUANZHU = 2,
    }
}
