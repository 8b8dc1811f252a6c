using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// The pages, groups and features the interface shows, read from a feature-tree document:
    /// Page, Group and Feature elements with Id and Name attributes. A feature's Id is the name of
    /// its capability.
    /// </summary>
    public class FeatureTree
    {
        public List<FeatureTree> Items { get; private set; }
        public PageItemType Type { get; private set; }
        public string Id { get; private set; }
        public string Name { get; private set; }

        public FeatureTree(XDocument doc)
            : this(doc.Root)
        {
        }

        /// <summary>
        /// A deep copy, so removing features from it leaves the original whole.
        /// </summary>
        public FeatureTree(FeatureTree other)
        {
            Type = other.Type;
            Id = other.Id;
            Name = other.Name;
            Items = other.Items.Select(item => new FeatureTree(item)).ToList();
        }

        FeatureTree(XElement element)
        {
            PageItemType type;
            Type = Enum.TryParse(element.Name.LocalName, out type) ? type : PageItemType.None;
            Id = (string)element.Attribute("Id");
            Name = (string)element.Attribute("Name");
            Items = element.Elements().Select(e => new FeatureTree(e)).ToList();
        }

        /// <summary>
        /// Removes every feature with this Id, at any depth.
        /// </summary>
        public void RemoveFeature(string name)
        {
            Items.RemoveAll(item => item.Type == PageItemType.Feature && item.Id == name);
            Items.ForEach(item => item.RemoveFeature(name));
        }

        /// <summary>
        /// Removes pages and groups that hold no feature, at any depth.
        /// </summary>
        public void ClearEmpty()
        {
            Items.ForEach(item => item.ClearEmpty());
            Items.RemoveAll(item => (item.Type == PageItemType.Page || item.Type == PageItemType.Group) && item.Items.Count == 0);
        }
    }
}
