/*
 * Writes and reads the subscription file as XML without runtime reflection. The writer nests
 * elements as SubscriptionClass, Packages, PackageClass, DBList and DbClass, and the reader walks
 * the same tree back into objects. SubscriptionClassSerializer connects the two through the
 * XmlSerializer hooks, and XmlSerializerContract registers that serializer against the
 * SubscriptionClass type. The reader compares element names by reference against strings atomized
 * in InitIDs, so InitIDs must run on the same reader's name table before any Read method is
 * called. Every element is expected in the empty namespace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Alvolix.Subscriptions;

// pre-built xml serialiser for the subscription file.

namespace Alvolix.Serializer
{
    internal class XmlSerializationWriterSubscriptionClass : XmlSerializationWriter
    {
        /// <summary>
        /// Entry point for Serialize. A null root still yields a document, holding a single nil
        /// SubscriptionClass element. Any other root is cast to SubscriptionClass, so an object of
        /// another type throws InvalidCastException here.
        /// </summary>
        public void Write5_SubscriptionClass(object o)
        {
            WriteStartDocument();
            if (o == null)
            {
                WriteNullTagLiteral("SubscriptionClass", "");
                return;
            }
            TopLevelElement();
            Write4_SubscriptionClass("SubscriptionClass", "", (SubscriptionClass)o, true, false);
        }

        // writes the start tag of an object; returns false when there is nothing more to write
        private bool StartObjectElement(string n, string ns, object o, Type expectedType, string typeName, bool isNullable, bool needType)
        {
            if (o == null)
            {
                if (isNullable)
                    WriteNullTagLiteral(n, ns);
                return false;
            }
            if (!needType && o.GetType() != expectedType)
                throw CreateUnknownTypeException(o);

            WriteStartElement(n, ns, o, false, null);
            if (needType)
                WriteXsiType(typeName, "");
            return true;
        }

        private void Write4_SubscriptionClass(string n, string ns, SubscriptionClass o, bool isNullable, bool needType)
        {
            if (!StartObjectElement(n, ns, o, typeof(SubscriptionClass), "SubscriptionClass", isNullable, needType))
                return;

            // A null list writes no Packages element at all and an empty list writes an empty one.
            // Both read back as an empty list, because SubscriptionClass initializes Packages.
            List<PackageClass> packages = o.Packages;
            if (packages != null)
            {
                WriteStartElement("Packages", "", null, false);
                foreach (PackageClass package in packages)
                    Write3_PackageClass("PackageClass", "", package, true, false);
                WriteEndElement();
            }
            WriteEndElement(o);
        }

        private void Write3_PackageClass(string n, string ns, PackageClass o, bool isNullable, bool needType)
        {
            if (!StartObjectElement(n, ns, o, typeof(PackageClass), "PackageClass", isNullable, needType))
                return;

            // The writing order is packageid, Name, Licences, Expiry, SubStart and Trial, but the
            // reader accepts these elements in any order.
            WriteElementStringRaw("packageid", "", XmlConvert.ToString(o.packageid));
            WriteElementString("Name", "", o.Name);
            WriteElementStringRaw("Licences", "", XmlConvert.ToString(o.Licences));
            // FromDateTime writes the XML Schema dateTime form, which ToDateTime in the reader
            // parses back.
            WriteElementStringRaw("Expiry", "", FromDateTime(o.Expiry));
            WriteElementStringRaw("SubStart", "", FromDateTime(o.SubStart));
            WriteElementStringRaw("Trial", "", XmlConvert.ToString(o.Trial));

            // The reader always creates a DBList, so writing a null DBList and reading it back
            // gives an empty list rather than null.
            DbListClass dbList = o.DBList;
            if (dbList != null)
            {
                WriteStartElement("DBList", "", null, false);
                foreach (DbClass db in dbList)
                    Write2_DbClass("DbClass", "", db, true, false);
                WriteEndElement();
            }
            WriteEndElement(o);
        }

        private void Write2_DbClass(string n, string ns, DbClass o, bool isNullable, bool needType)
        {
            if (!StartObjectElement(n, ns, o, typeof(DbClass), "DbClass", isNullable, needType))
                return;

            WriteElementString("Name", "", o.Name);
            WriteElementStringRaw("ID", "", XmlConvert.ToString(o.ID));
            WriteElementStringRaw("Order", "", XmlConvert.ToString(o.Order));
            WriteEndElement(o);
        }

        /// <summary>
        /// No type callbacks are registered, since every type is written by the explicit methods
        /// above.
        /// </summary>
        protected override void InitCallbacks()
        {
        }
    }

    public class XmlSerializationReaderSubscriptionClass : XmlSerializationReader
    {
        /// <summary>
        /// These lists of expected members are passed to UnknownNode when it reports an element it
        /// cannot place.
        /// </summary>
        private const string PackageMembers = ":packageid, :Name, :Licences, :Expiry, :SubStart, :Trial, :DBList";
        private const string DbMembers = ":Name, :ID, :Order";

        /// <summary>
        /// id2_Item is the atomized empty string and is used as the required namespace for every
        /// element and xsi:type.
        /// </summary>
        private string id2_Item;
        private string id13_ID;
        private string id5_packageid;
        private string id10_Trial;
        private string id9_SubStart;
        private string id1_SubscriptionClass;
        private string id14_Order;
        private string id6_Name;
        private string id7_Licences;
        private string id4_PackageClass;
        private string id12_DbClass;
        private string id3_Packages;
        private string id8_Expiry;
        private string id11_DBList;

        /// <summary>
        /// The reader is first moved past the prolog and whitespace. The root must be
        /// SubscriptionClass in the empty namespace or an exception is thrown, while content with
        /// no element is passed to UnknownNode and yields null.
        /// </summary>
        public object Read5_SubscriptionClass()
        {
            object result = null;
            Reader.MoveToContent();
            if (Reader.NodeType == XmlNodeType.Element)
            {
                if (IsElement(id1_SubscriptionClass))
                    result = Read4_SubscriptionClass(true, true);
                else
                    throw CreateUnknownNodeException();
            }
            else
            {
                UnknownNode(null, ":SubscriptionClass");
            }
            return result;
        }

        // names are atomized in the reader's name table, so references are compared
        private bool IsElement(string localName)
        {
            // Matching depends on InitIDs having filled the fields from this reader's name table.
            // An equal string built elsewhere would not be the same reference and would never
            // match.
            return ReferenceEquals(Reader.LocalName, localName) && ReferenceEquals(Reader.NamespaceURI, id2_Item);
        }

        private bool AtContentEnd()
        {
            // None counts as the end too, so the loops stop at the end of input as well as at the
            // parent's end tag.
            return Reader.NodeType == XmlNodeType.EndElement || Reader.NodeType == XmlNodeType.None;
        }

        // checks the xsi:type of the current element and returns true when it is nil
        private bool ReadObjectHeader(string typeName, bool isNullable, bool checkType)
        {
            // When checkType is true, an xsi:type that is present must name typeName in the empty
            // namespace, or an exception is thrown. When it is absent, the element is accepted as
            // the expected type.
            XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable)
                isNull = ReadNull();

            if (checkType && xsiType != null)
            {
                if (!ReferenceEquals(xsiType.Name, typeName) || !ReferenceEquals(xsiType.Namespace, id2_Item))
                    throw CreateUnknownTypeException(xsiType);
            }
            return isNull;
        }

        private void SkipAttributes(object o)
        {
            // Namespace declarations are passed over silently, and every other attribute goes to
            // UnknownNode.
            while (Reader.MoveToNextAttribute())
            {
                if (!IsXmlnsAttribute(Reader.Name))
                    UnknownNode(o);
            }
            // This returns the reader from the attributes to the element, so the callers'
            // IsEmptyElement test sees the element itself.
            Reader.MoveToElement();
        }

        /// <summary>
        /// An empty list element leaves the list unchanged. Otherwise readItem must consume its own
        /// item element, and anything that is not an item element goes to UnknownNode.
        /// </summary>
        private void ReadListItems<T>(List<T> list, string itemName, string expectedItems, Func<T> readItem)
        {
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return;
            }

            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (!AtContentEnd())
            {
                if (Reader.NodeType == XmlNodeType.Element && IsElement(itemName))
                {
                    if (list == null)
                        Reader.Skip();
                    else
                        list.Add(readItem());
                }
                else
                {
                    UnknownNode(null, expectedItems);
                }
                Reader.MoveToContent();
                // This guards the loop against an iteration that leaves the reader where it was.
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            ReadEndElement();
        }

        private SubscriptionClass Read4_SubscriptionClass(bool isNullable, bool checkType)
        {
            if (ReadObjectHeader(id1_SubscriptionClass, isNullable, checkType))
                return null;

            SubscriptionClass subscription = new SubscriptionClass();
            // This repeats the field initializer of SubscriptionClass, so Packages is non-null
            // even when no Packages element follows.
            if (subscription.Packages == null)
                subscription.Packages = new List<PackageClass>();

            SkipAttributes(subscription);
            // The empty element <SubscriptionClass/> yields a subscription with an empty Packages
            // list.
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return subscription;
            }

            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (!AtContentEnd())
            {
                // There is no found flag here, so repeated Packages elements append to the same
                // list. For example, two Packages elements holding one PackageClass each give a
                // list of two.
                if (Reader.NodeType == XmlNodeType.Element && IsElement(id3_Packages))
                {
                    if (!ReadNull())
                    {
                        if (subscription.Packages == null)
                            subscription.Packages = new List<PackageClass>();
                        ReadListItems(subscription.Packages, id4_PackageClass, ":PackageClass", () => Read3_PackageClass(true, true));
                    }
                }
                else
                {
                    UnknownNode(subscription, ":Packages");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            ReadEndElement();
            return subscription;
        }

        private PackageClass Read3_PackageClass(bool isNullable, bool checkType)
        {
            if (ReadObjectHeader(id4_PackageClass, isNullable, checkType))
                return null;

            PackageClass package = new PackageClass();
            if (package.DBList == null)
                package.DBList = new DbListClass();
            // The flags are indexed in the order packageid, Name, Licences, Expiry, SubStart and
            // Trial. A second occurrence of any of these falls through to UnknownNode instead of
            // overwriting the first value.
            bool[] found = new bool[6];

            SkipAttributes(package);
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return package;
            }

            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            // Members that are missing keep their defaults: 0 for the integers, null for Name,
            // DateTime.MinValue for the dates and false for Trial.
            while (!AtContentEnd())
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    UnknownNode(package, PackageMembers);
                }
                else if (!found[0] && IsElement(id5_packageid))
                {
                    package.packageid = XmlConvert.ToInt32(Reader.ReadElementString());
                    found[0] = true;
                }
                else if (!found[1] && IsElement(id6_Name))
                {
                    package.Name = Reader.ReadElementString();
                    found[1] = true;
                }
                else if (!found[2] && IsElement(id7_Licences))
                {
                    package.Licences = XmlConvert.ToInt32(Reader.ReadElementString());
                    found[2] = true;
                }
                else if (!found[3] && IsElement(id8_Expiry))
                {
                    package.Expiry = ToDateTime(Reader.ReadElementString());
                    found[3] = true;
                }
                else if (!found[4] && IsElement(id9_SubStart))
                {
                    package.SubStart = ToDateTime(Reader.ReadElementString());
                    found[4] = true;
                }
                else if (!found[5] && IsElement(id10_Trial))
                {
                    package.Trial = XmlConvert.ToBoolean(Reader.ReadElementString());
                    found[5] = true;
                }
                else if (IsElement(id11_DBList))
                {
                    if (!ReadNull())
                    {
                        if (package.DBList == null)
                            package.DBList = new DbListClass();
                        ReadListItems(package.DBList, id12_DbClass, ":DbClass", () => Read2_DbClass(true, true));
                    }
                }
                else
                {
                    UnknownNode(package, PackageMembers);
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            ReadEndElement();
            return package;
        }

        private DbClass Read2_DbClass(bool isNullable, bool checkType)
        {
            if (ReadObjectHeader(id12_DbClass, isNullable, checkType))
                return null;

            DbClass db = new DbClass();
            // The flags are indexed in the order Name, ID and Order, and duplicates fall through
            // to UnknownNode.
            bool[] found = new bool[3];

            SkipAttributes(db);
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return db;
            }

            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations = 0;
            int readerCount = ReaderCount;
            while (!AtContentEnd())
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    UnknownNode(db, DbMembers);
                }
                else if (!found[0] && IsElement(id6_Name))
                {
                    db.Name = Reader.ReadElementString();
                    found[0] = true;
                }
                else if (!found[1] && IsElement(id13_ID))
                {
                    db.ID = XmlConvert.ToInt32(Reader.ReadElementString());
                    found[1] = true;
                }
                else if (!found[2] && IsElement(id14_Order))
                {
                    db.Order = XmlConvert.ToInt32(Reader.ReadElementString());
                    found[2] = true;
                }
                else
                {
                    UnknownNode(db, DbMembers);
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations, ref readerCount);
            }
            ReadEndElement();
            return db;
        }

        protected override void InitCallbacks()
        {
        }

        /// <summary>
        /// Names must be added to the reader's own name table, because IsElement and
        /// ReadObjectHeader compare by reference.
        /// </summary>
        protected override void InitIDs()
        {
            id2_Item = Reader.NameTable.Add("");
            id13_ID = Reader.NameTable.Add("ID");
            id5_packageid = Reader.NameTable.Add("packageid");
            id10_Trial = Reader.NameTable.Add("Trial");
            id9_SubStart = Reader.NameTable.Add("SubStart");
            id1_SubscriptionClass = Reader.NameTable.Add("SubscriptionClass");
            id14_Order = Reader.NameTable.Add("Order");
            id6_Name = Reader.NameTable.Add("Name");
            id7_Licences = Reader.NameTable.Add("Licences");
            id4_PackageClass = Reader.NameTable.Add("PackageClass");
            id12_DbClass = Reader.NameTable.Add("DbClass");
            id3_Packages = Reader.NameTable.Add("Packages");
            id8_Expiry = Reader.NameTable.Add("Expiry");
            id11_DBList = Reader.NameTable.Add("DBList");
        }
    }

    /// <summary>
    /// Supplies the matching reader and writer classes, so a serializer built on this base never
    /// generates them at runtime.
    /// </summary>
    public abstract class XmlSerializer1 : XmlSerializer
    {
        protected override XmlSerializationReader CreateReader()
        {
            return new XmlSerializationReaderSubscriptionClass();
        }

        protected override XmlSerializationWriter CreateWriter()
        {
            return new XmlSerializationWriterSubscriptionClass();
        }
    }

    public sealed class SubscriptionClassSerializer : XmlSerializer1
    {
        public override bool CanDeserialize(XmlReader xmlReader)
        {
            // Only an element named SubscriptionClass in the empty namespace is accepted.
            // IsStartElement may move the reader past whitespace before it checks.
            return xmlReader.IsStartElement("SubscriptionClass", "");
        }

        protected override void Serialize(object objectToSerialize, XmlSerializationWriter writer)
        {
            ((XmlSerializationWriterSubscriptionClass)writer).Write5_SubscriptionClass(objectToSerialize);
        }

        protected override object Deserialize(XmlSerializationReader reader)
        {
            return ((XmlSerializationReaderSubscriptionClass)reader).Read5_SubscriptionClass();
        }
    }

    public class XmlSerializerContract : XmlSerializerImplementation
    {
        /// <summary>
        /// The key format is the full type name followed by two colons. The same key is used in all
        /// three tables.
        /// </summary>
        private const string SubscriptionKey = "Alvolix.Subscriptions.SubscriptionClass::";

        private Hashtable readMethods;
        private Hashtable writeMethods;
        private Hashtable typedSerializers;

        public override XmlSerializationReader Reader
        {
            // A new reader is returned on each access, so no parse state is shared between
            // callers.
            get { return new XmlSerializationReaderSubscriptionClass(); }
        }

        public override XmlSerializationWriter Writer
        {
            get { return new XmlSerializationWriterSubscriptionClass(); }
        }

        public override Hashtable ReadMethods
        {
            get
            {
                // The table is built in a local and published only if the field is still null.
                // Concurrent first calls may each build one, but the tables are equivalent and
                // only one is kept.
                if (readMethods == null)
                {
                    Hashtable table = new Hashtable();
                    table[SubscriptionKey] = "Read5_SubscriptionClass";
                    if (readMethods == null)
                        readMethods = table;
                }
                return readMethods;
            }
        }

        public override Hashtable WriteMethods
        {
            get
            {
                if (writeMethods == null)
                {
                    Hashtable table = new Hashtable();
                    table[SubscriptionKey] = "Write5_SubscriptionClass";
                    if (writeMethods == null)
                        writeMethods = table;
                }
                return writeMethods;
            }
        }

        public override Hashtable TypedSerializers
        {
            get
            {
                if (typedSerializers == null)
                {
                    Hashtable table = new Hashtable();
                    table.Add(SubscriptionKey, new SubscriptionClassSerializer());
                    if (typedSerializers == null)
                        typedSerializers = table;
                }
                return typedSerializers;
            }
        }

        public override bool CanSerialize(Type type)
        {
            // The match is on the exact type, so subclasses of SubscriptionClass are not covered.
            return type == typeof(SubscriptionClass);
        }

        public override XmlSerializer GetSerializer(Type type)
        {
            if (type == typeof(SubscriptionClass))
                return new SubscriptionClassSerializer();
            return null;
        }
    }
}
