using System.Collections.Generic;

/// <summary>
/// The cells a unit can reach (reachable; reachableEx by a second move), attack from where it
/// stands (attackArea), threaten after moving (dangerArea) and support with its stunt (stuntArea).
/// </summary>
public class Range
{
    public string id { get; set; }
    public int teamType { get; set; }
    public List<Vector5> reachable { get; set; }
    public List<Vector5> reachableEx { get; set; }
    public List<Vector5> attackArea { get; set; }
    public List<Vector5> dangerArea { get; set; }
    public List<Vector5> stuntArea { get; set; }

    public Range()
    {
    }
}
