// Stand-in for the I2 Localization plug-in (not the real one): the language data of a source,
// holding nothing.
namespace I2.Loc
{
    public class LanguageSourceData
    {
    }
}
