/*
 * Two delegate signatures for handlers that each receive an IUndoRedoAction.
 */
namespace RTG
{
    public delegate void UndoStartHandler(IUndoRedoAction action);
    public delegate void UndoEndHandler(IUndoRedoAction action);
}
