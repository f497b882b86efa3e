/// <summary>
/// Choices of sound effect; None is the default value, 0.
/// </summary>
public enum SoundFX { None, KnightTaunt, Click, Hit, PrincessKiss, YetiCry, EggCollect }
