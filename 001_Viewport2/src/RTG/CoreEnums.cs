namespace RTG
{
    /// <summary>
    /// Pairs with a settings type to pick one of twelve settings groups, one per gizmo kind and
    /// view.
    /// </summary>
    public enum UniversalGizmoSettingsCategory
    {
        Move,
        Rotate,
        Scale
    }

    public enum UniversalGizmoSettingsType
    {
        Settings2D,
        Settings3D,
        LookAndFeel2D,
        LookAndFeel3D
    }

    // Represents a type of undo or redo operation. Used when raising undo/redo events to indicate which type just occurred.
    public enum UndoRedoOpType
    {
        Undo,
        Redo
    }
}
