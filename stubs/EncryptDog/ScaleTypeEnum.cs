// Stand-in for the dongle library's scale-type names (EncryptDog namespace);
// ProcessControl uses ScaleTypeEnum.Rubber.ToString() ("Rubber") as the rubber scale's line name.
namespace EncryptDog
{
    public enum ScaleTypeEnum
    {
        Rubber
    }
}
