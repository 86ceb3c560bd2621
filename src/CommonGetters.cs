using System.Globalization;

public static class CommonGetters
{
    public static CultureInfo IndependentCultureInfo => CultureInfo.InvariantCulture;
}
