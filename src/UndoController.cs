/*
 * Keeps an undo history of tile color changes as a stack of batches. Outside coloring mode each
 * recorded change becomes its own batch. During coloring mode, changes collect in one list, which
 * is pushed as a single batch when that mode ends. Setup must run before undo clicks, because it
 * sets the dependent that applies popped batches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UndoController : MonoBehaviour
{
    public Action OnUndoStackLenghtChanged = () => { };

    private Stack<List<UndoRecord>> undoStack = new Stack<List<UndoRecord>>();
    /// <summary>
    /// This list is replaced with a new one when each coloring session starts, so a list already
    /// pushed onto the stack is never changed afterwards.
    /// </summary>
    private List<UndoRecord> lastColoringModeStack = new List<UndoRecord>();
    private bool coloringMode;
    private IUndoDependent undoDependent;


    public int Length { get { return undoStack.Count; } }

    private void OnEnable()
    {
        InputController.OnInputModeChanged += OnInputModeChanged; 
    }

    private void OnDisable()
    {
        InputController.OnInputModeChanged -= OnInputModeChanged;
    }

    public void OnUndoClick()
    {
        List<UndoRecord> records = PopLastUndoRecord();
        // A null value means the stack was empty, so the click does nothing.
        if (records != null)
            undoDependent.Undo(records);
    }

    public List<UndoRecord> PopLastUndoRecord()
    {
        if (undoStack.Count > 0)
        {
            List<UndoRecord> records = undoStack.Pop();
            OnUndoStackLenghtChanged();
            return records;
        }
        return null;
    }

    public void Clear()
    {
        // This does not invoke the length-changed action, so listeners keep the old count.
        undoStack.Clear();
        lastColoringModeStack.Clear();
        coloringMode = false;
    }

    public void Record(IntVector2 tileID, int colorID)
    {
        if (coloringMode)
            lastColoringModeStack.Add(new UndoRecord(tileID, colorID));
        else
            AddToUndoStack(new List<UndoRecord> { new UndoRecord(tileID, colorID) });
    }

    private void OnInputModeChanged(InputController.InputMode from, InputController.InputMode currenMode)
    {
        if (currenMode == InputController.InputMode.Coloring)
        {
            lastColoringModeStack = new List<UndoRecord>();
            coloringMode = true;
        }
        else if (from == InputController.InputMode.Coloring)
        {
            // An empty session pushes nothing, so undo never pops an empty batch.
            if (lastColoringModeStack.Count > 0)
                AddToUndoStack(lastColoringModeStack);
            
            coloringMode = false;            
        }
    }

    private void AddToUndoStack(List<UndoRecord> records)
    {
        undoStack.Push(records);
        OnUndoStackLenghtChanged();
    }

    public void Setup(IUndoDependent undoDependent)
    {
        Clear();
        this.undoDependent = undoDependent;
        undoDependent.SetUndoController(this);
    }
}

public class UndoRecord
{
    public IntVector2 tileID { get; private set; }
    public int colorID { get; private set; }

    public UndoRecord(IntVector2 tileID, int colorID)
    {
        this.tileID = tileID;
        this.colorID = colorID;
    }
}
