// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: the kind of
// device, compared with Equals.
namespace Microsoft.Maui.Devices;

public readonly record struct DeviceIdiom
{
    private readonly string name;

    private DeviceIdiom(string name)
    {
        this.name = name;
    }

    public static DeviceIdiom Phone { get; } = new("Phone");

    public static DeviceIdiom Tablet { get; } = new("Tablet");

    public override string ToString() => name;
}
