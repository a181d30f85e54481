// Stand-in for RightEdge.Objects' research links, which no registry serves: only the members the EllaRel-RightEdge
// plug-in calls. The host's list of research links is read from ResearchItems.xml beside the host program, if present.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace RightEdge.Objects
{
    /// <summary>A web research link: %s in the template is the symbol, %c the company, %i the industry, %f the sector.</summary>
    public class ResearchItem
    {
        public string ResearchItemType { get; set; }
        public string UrlTemplate { get; set; } = "";
    }

    /// <summary>Loads the host's research links.</summary>
    public class ResearchItemManager
    {
        public IEnumerable<ResearchItem> LoadResearchItems()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResearchItems.xml");
            if (!File.Exists(path))
            {
                return new List<ResearchItem>();
            }
            using (FileStream f = File.OpenRead(path))
            {
                return (List<ResearchItem>)new XmlSerializer(typeof(List<ResearchItem>)).Deserialize(f);
            }
        }
    }
}
