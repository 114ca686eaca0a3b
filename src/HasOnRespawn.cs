/// <summary>
/// Observer of the marble's respawns; register with MarbleControl.RegisterRespawn.
/// </summary>
public interface HasOnRespawn
{
    void OnRespawn();
}
