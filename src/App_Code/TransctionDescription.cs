/// <summary>
/// Declares a public class with no members.
/// </summary>
public class TransctionDescription
{
}
