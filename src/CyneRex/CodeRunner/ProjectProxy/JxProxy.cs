using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using CyneRex.InterfacesLibrary.CodeCreator;

namespace CyneRex.CodeRunner.ProjectProxy
{
    /// A node in the JX document, read and written through the channel: a property
    /// access descends through the node, and the service reports back whether a node
    /// is a container (behind which it hands out a proxy of its own type) or a value.
    public abstract class JxProxy : DynamicObject, IEnumerable
    {
        private readonly CodeRunnerClient _client;
        private readonly JxDocument _document;
        private readonly string _path;

        internal JxProxy(CodeRunnerClient client, JxDocument document, string path)
        {
            _client = client;
            _document = document;
            _path = path;
        }

        internal string Path => _path;

        /// One child of this node that is a container, as a proxy of the same type.
        protected abstract JxProxy Child(string path);

        /// Whether a value is itself a document in the same syntax - which is what a
        /// proxy of this type passes to a writing operation, so that it lands as a
        /// subtree rather than as a value - and that document's text. null for everything else.
        protected abstract string DocumentText(object value);

        /// Replaces this node's content with the JX document written as a string.
        public void FromString(string source) =>
            _client.Call(service => service.LoadDocument(_document, _path, source));

        public override bool TryGetMember(GetMemberBinder binder, out object result) =>
            TryGet(_path + "." + binder.Name, out result);

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            // String indexes become quoted member paths, such as a["x"]. Anything else is cast to
            // int, so an index that is neither string nor int throws InvalidCastException instead
            // of returning false.
            var index = indexes[0] as string;
            var path = index != null
                ? _path + "[\"" + index + "\"]"
                : string.Format("{0}[{1}]", _path, (int)indexes[0]);
            return TryGet(path, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            var jx = ToValue(value);
            return TrySet(service => service.SetMember(_document, _path, binder.Name, jx));
        }

        public override bool TrySetIndex(SetIndexBinder binder, object[] indexes, object value)
        {
            var index = indexes[0] as string;
            var jx = ToValue(value);
            // JxIndex sets either Name or Number, matching how the index was read in TryGetIndex.
            var jxIndex = index != null ? new JxIndex() { Name = index } : new JxIndex() { Number = (int)indexes[0] };
            return TrySet(service => service.SetIndex(_document, _path, jxIndex, jx));
        }

        /// Walks a container child by child, behind a foreach.
        public IEnumerator GetEnumerator()
        {
            var children = new List<object>();
            try
            {
                // Count and the indexer go through this proxy's own dynamic members, so each
                // element is fetched over the channel. A node with no Count, or any failure, makes
                // the node enumerate as itself alone.
                dynamic node = this;
                for (int i = 0; i < node.Count; i++) children.Add(node[i]);
            }
            catch (Exception) { children.Add(this); }
            return children.GetEnumerator();
        }

        public List<string> GetMembersList() =>
            _client.Call(service => service.GetMemberNames(_document, _path)).ToList();

        public Dictionary<string, string> GetAllMembersList() =>
            _client.Call(service => service.GetMembers(_document, _path))
                .ToDictionary(member => member.Name, member => member.Value);

        /// The node as text.
        public override string ToString() => _client.Call(service => service.GetText(_document, _path));

        /// The text of the nodes a query selects under this node, resolved by the service.
        protected string SelectText(string query) =>
            _client.Call(service => service.SelectElements(_document, _path, query));

        private bool TryGet(string path, out object result)
        {
            result = null;
            try
            {
                var node = _client.Call(service => service.GetNode(_document, path));
                // Containers come back as a proxy that keeps its path. Values are copied out at
                // this moment and do not follow later changes.
                result = node.IsContainer ? Child(path) : (object)node.Value;
                return true;
            }
            catch (CodeRunnerCallException ex) when (IsMissingMember(ex))
            {
                return false;
            }
        }

        private bool TrySet(Action<ICodeRunnerService> operation)
        {
            try
            {
                _client.Call(operation);
                return true;
            }
            catch (CodeRunnerCallException ex) when (IsMissingMember(ex))
            {
                return false;
            }
        }

        /// <summary>
        /// The type is compared by full name because the service sends only the type's name across
        /// the pipe.
        /// </summary>
        private static bool IsMissingMember(CodeRunnerCallException ex) =>
            ex.ExceptionType == typeof(ArgumentException).FullName;

        private JxValue ToValue(object value)
        {
            // A proxy is passed by path, so the service copies the node within the document
            // instead of the caller serializing it. An embedded document goes as text, and
            // everything else as a primitive.
            if (value is JxProxy proxy) return new JxValue { NodePath = proxy.Path };
            var text = DocumentText(value);
            return text != null
                ? new JxValue { DocumentText = text }
                : new JxValue { Primitive = value };
        }
    }
}
