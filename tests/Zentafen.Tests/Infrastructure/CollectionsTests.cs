/*
 * Round-trips SerializableDictionary through DataContractSerializer and XmlSerializer, and checks
 * the change events of TrulyObservableCollection and ObservableRangeCollection. The nested types
 * give the serializer a data contract with a private setter, and give the collection an item that
 * raises PropertyChanged on demand.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.SystemUtils;
using Xunit;

namespace Zentafen.Tests.Infrastructure
{
    public class CollectionsTests
    {
        [DataContract(Namespace = "urn:test")]
        public class Field
        {
            /// <summary>
            /// The private parameterless constructor keeps callers on the named one;
            /// DataContractSerializer does not need a public one.
            /// </summary>
            private Field() { }
            public Field(string name) => Name = name;
            /// <summary>
            /// DataMember works on a private setter, so Name is restored on reading.
            /// </summary>
            [DataMember] public string Name { get; private set; }
        }

        [DataContract(Namespace = "urn:test")]
        public class Holder
        {
            /// <summary>
            /// Initialized so that entries can be added straight away.
            /// </summary>
            [DataMember] public SerializableDictionary<int, Field> Fields { get; set; } = new();
        }

        public class Item : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises a change for Name with no stored value behind it, which is enough to reach
            /// the collection's handler.
            /// </summary>
            public void Rename() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
        }

        [Fact]
        public void DictionaryRoundTripsThroughBothSerializers()
        {
            var holder = new Holder();
            holder.Fields[3] = new Field("Depth");
            holder.Fields[7] = new Field("Colour");
            var dcs = new DataContractSerializer(typeof(Holder));
            using var stream = new MemoryStream();
            dcs.WriteObject(stream, holder);
            stream.Position = 0;
            var back = (Holder)dcs.ReadObject(stream);
            // The keys come back in the order they were added.
            Assert.Equal(new[] { 3, 7 }, back.Fields.Keys);
            Assert.Equal("Colour", back.Fields[7].Name);

            // XmlSerializer is tried on its own, with list values instead of a contract type.
            var xml = new XmlSerializer(typeof(SerializableDictionary<int, List<int>>));
            var lists = new SerializableDictionary<int, List<int>> { [1] = new List<int> { 4, 5 } };
            var writer = new StringWriter();
            xml.Serialize(writer, lists);
            var read = (SerializableDictionary<int, List<int>>)xml.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(new[] { 4, 5 }, read[1]);
        }

        [Fact]
        public void ItemChangesReachTheCollectionUntilTheItemIsRemoved()
        {
            var items = new TrulyObservableCollection<Item>();
            var a = new Item();
            items.Add(a);
            var senders = new List<object>();
            items.ChildPropertyChanged += (s, e) => senders.Add(s);
            a.Rename();
            items.Remove(a);
            a.Rename();
            // There is only one entry: the event is raised with the collection as sender, and
            // after Remove the item's change no longer reaches it.
            Assert.Equal(new object[] { items }, senders);
        }

        [Fact]
        public void AddRangeRaisesOneReset()
        {
            var rows = new ObservableRangeCollection<int> { 1 };
            int events = 0;
            rows.CollectionChanged += (s, e) => events++;
            rows.AddRange(new[] { 2, 3 });
            Assert.Equal(new[] { 1, 2, 3 }, rows);
            // Adding two items raises a single CollectionChanged event, not one per item.
            Assert.Equal(1, events);
        }
    }
}
