/*
 * Describes a file by id, name, type and Uri; Event.cs qualifies it as Files.File.
 */
using System;

namespace Nornetix.Core.Data.Files;

public class File
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string Type { get; set; }

    public Uri Url { get; set; }
}
