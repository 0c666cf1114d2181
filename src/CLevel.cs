// One puzzle: the icon's ID, the answer and its type (MUSIC, PEOPLE, MOVIE, SERIES or FINAL).
public class CLevel
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Type { get; set; }
}
