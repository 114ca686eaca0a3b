/// <summary>
/// A menu option's value that can be stepped left and right; Menu shows GetCurrentValue beside it.
/// </summary>
public interface Adjustment
{
    void AdjustLeft();
    void AdjustRight();
    string GetCurrentValue();
}
