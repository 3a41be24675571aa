/// <summary>
/// Three device quality tiers, declared in order from lowest to highest.
/// </summary>
public enum DeviceQualities { Lowest, Low, High }
