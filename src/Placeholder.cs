/// <summary>
/// An empty internal class with no fields or methods.
/// </summary>
internal class Placeholder
{
}
