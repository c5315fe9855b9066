/// <summary>
/// A quest's or achievement's state, in the order of the server's state_id.
/// </summary>
public enum SuccesState
{
    Locked,
    Unlocked,
    Completed
}
