namespace Selection.State
{
    /// <summary>
    /// One state of the selection. EnterState binds the state's view model to the window;
    /// LeaveState releases what the state holds.
    /// </summary>
    public abstract class SelectionState
    {
        protected SelectionState(RegionSelectionProvider context)
        {
            Context = context;
        }

        protected RegionSelectionProvider Context { get; }

        public abstract void EnterState();

        public abstract void LeaveState();
    }
}
