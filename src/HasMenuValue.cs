/// <summary>
/// A menu option that shows a value without being adjustable, such as a key binding.
/// </summary>
public interface HasMenuValue
{
    string GetCurrentValue();
}
