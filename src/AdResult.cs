/// <summary>
/// Kinds of ad result that subscribers to the manager's Events receive.
/// </summary>
public enum AdResult
{
    Loaded,
    Opening,
    Start,
    Reward,
    Closed,
    LeaveApp,
    Failed
}
