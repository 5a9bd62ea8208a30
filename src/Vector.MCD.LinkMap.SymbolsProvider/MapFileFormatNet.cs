/*
 * Plain settable holder pairing a map format number with its display name and description,
 * implementing IMapFileFormat.
 */
using System;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    internal class MapFileFormatNet : IMapFileFormat
    {
        public MapFileFormatNet(MapFormatNumber id, String name, String description)
        {
            Id = id;
            Name = name;
            Description = description;
        }

        public MapFormatNumber Id { get; set; }

        public String Name { get; set; }

        public String Description { get; set; }
    };
}
