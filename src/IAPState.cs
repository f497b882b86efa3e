/// <summary>
/// Stages of an in-app purchase: in progress, succeeded, failed or cancelled.
/// </summary>
public enum IAPState
{
    Processing,
    Success,
    Failed,
    Cancelled
}
