namespace RTG
{
    /// <summary>
    /// An action that can be undone and redone, handed to the undo and redo handlers.
    /// </summary>
    public interface IUndoRedoAction
    {
    }
}
