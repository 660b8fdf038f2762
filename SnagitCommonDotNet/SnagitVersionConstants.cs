internal static class SnagitVersionConstants
{
    public const string CurrYear = "2017"; 
    public const string CurrMajor = "18";
    public const string CurrMinor = "0";
    public const string CurrMaint = "0";
    public const string CurrBuildNum = "462";
    public const string CurrVersion = CurrMajor + "." + CurrMinor + "." + CurrMaint + "." + CurrBuildNum;
    /// <summary>
    /// "18.0.0" with these values; CurrVersionNumber gives "18.0".
    /// </summary>
    public const string CurrVersionNoBuild = CurrMajor + "." + CurrMinor + "." + CurrMaint;
    public const string CurrVersionNumber = CurrMajor + "." + CurrMinor;
    public const string PrevMajor = "13";
    public const string ProductName = "Snagit";
    public const string CompanyName = "ObsaDex Corporation";
    /// <summary>
    /// "Snagit 18" with these values.
    /// </summary>
    public const string ProductNameWithMajorVersion = ProductName + " " + CurrMajor;
}
