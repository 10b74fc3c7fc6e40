/// <summary>
/// Event kinds: camera shake, radial blur or glow, sound, and light.
/// </summary>
public enum XftEventType
{
    CameraShake = 0,
    Sound = 1,
    Light = 2,
    CameraRadialBlur = 3,
    CameraGlow = 4,
}
