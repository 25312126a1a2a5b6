/// <summary>
/// Holds the Fody weaver and Costura add-in versions as string constants.
/// </summary>
class ProcessedByFody
{
    internal const string FodyVersion = "2.4.6.0";
    internal const string Costura = "1.6.2.0";
}
