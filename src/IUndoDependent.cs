using System.Collections.Generic;

public interface IUndoDependent
{
    void Undo(List<UndoRecord> records);
    void SetUndoController(UndoController undoController);
}
