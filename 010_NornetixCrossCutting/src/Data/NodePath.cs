/*
 * Identifies a node by its child indexes from the root down. Two paths are equal when their
 * dot-joined keys match; for example, [0,2,1] gives "0.2.1", and the key is built once and then
 * cached.
 */
namespace Nornetix.CrossCutting.Data;

public class NodePath
{
    private string _key;

    private string Key
    {
        get => _key ??= string.Join(".", Path);
    }

    private NodePath(params int[] indexes)
    {
        Path = indexes;
    }

    public int Level => Path.Length - 1;
    public int Index => Path[Path.Length - 1];

    public int IndexAt(int level) => Path[level];

    public int[] Path { get; }

    public override string ToString() => Key;

    public static NodePath Create(params int[] indexes) => new(indexes);

    public override bool Equals(object obj)
    {
        return obj is NodePath p &&
               Key == p.Key;
    }

    public override int GetHashCode()
    {
        return 990326508 + EqualityComparer<string>.Default.GetHashCode(Key);
    }
}
