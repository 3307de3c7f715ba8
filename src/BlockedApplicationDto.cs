/// <summary>
/// Enums for profile settings and actions; LockMode chooses between the manual flags and the active
/// schedule in WinLockyControler.SetWinLockySetting.
/// </summary>
public enum LockMode
{
    MANUAL,
    SCHEDULE
}
public enum LockStatus
{
    NONE,
    LIMITATIONS,
    LOCKED
}
public enum ProfileType
{
    ANDROID,
    WINDOWS
}

public enum WinApplicationActionType
{
    BLOCK_INTERNET,
    UNBLOCK_INTERNET,
    BLOCK_ADULT_CONTENT,
    UNBLOCK_ADULT_CONTENT,
    BLOCK_APPLICATION,
    UNBLOCK_APPLICATION,

}
