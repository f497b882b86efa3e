/// <summary>
/// Choices of enemy sound; None is the default value, 0.
/// </summary>
public enum EnemiesSound { None, Chicken, CreepyBuster, Dragon, Gargoyle, Bat }
