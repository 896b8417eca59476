/*
 * Table change actions, numbered implicitly as Insert 0, Update 1 and Delete 2.
 */
namespace SQLite
{
    public enum NotifyTableChangedAction
    {
	    Insert,
	    Update,
	    Delete,
    }
}
