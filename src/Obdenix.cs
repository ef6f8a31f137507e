/*
 * Holds a name, age and URL that are set once in the constructor; the private setters make them
 * read-only from outside.
 */
using UnityEngine;

public class Obdenix
{
    public Obdenix()
    {
        Name = "Sample Author";
        Age = 34;
        Url = "http://www.sample-author.example";
    }
    public string Name { get; private set; }
    public int Age { get; private set; }
    public string Url { get; private set; }
}
