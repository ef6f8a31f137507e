namespace JalveLix
{
    /// <summary>
    /// What happened in the hub: it opened or closed, an article opened or closed, or another interaction.
    /// </summary>
    public enum SelnoDexEventType
    {
        SelnoDexOpen,
        SelnoDexClose,
        Interaction,
        ArticleOpen,
        ArticleClose
    }
}
