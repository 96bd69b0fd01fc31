namespace bacdb.Interfaces
{
    /// <summary>
    /// Constraint for function calls which may be invoked
    /// </summary>
    public interface IInvokable
    {
        /// <summary>
        /// The arguments arrive as an untyped array, so the order must match what the invoker
        /// passes.
        /// </summary>
        void InvokerCallback(object[] list);
    } // IInvokable
}
