/// <summary>
/// Build targets; APvDZ_Platform.current sets ANDROID for this build.
/// </summary>
public enum PLATFORM {
    EDITOR,
    ANDROID,
    AMAZON
}
