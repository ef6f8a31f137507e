namespace JalveLix
{
    /// <summary>
    /// What a view shows: the id its content is requested by, and the name it is titled with.
    /// </summary>
    public interface IViewModel
    {
        long Id { get; }
        string Name { get; }
        string Description { get; }
    }
}
