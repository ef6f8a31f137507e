namespace JalveLix
{
    /// <summary>
    /// The hub's languages. The values are the indices of CultureName.LanguageCultureNames.
    /// </summary>
    public enum Language
    {
        EN_US,
        PT_BR,
        ES,
        NO,
        DE,
        FR,
        DA,
        SV,
        TR,
        IT,
        NL,
        RU,
        PL,
        FI,
        EL
    }
}
