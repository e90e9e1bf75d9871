// Stands in for the Java side of Mono.Android (Java.Lang.Object, Java.Net.URI, Java.Nio.ByteBuffer,
// Java.Interop.Export) and Android.Runtime: plain managed objects, there is no Java VM behind them.
namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    /// <summary>Marks a parameter as an int-constant enum in the binding; nothing to do here.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Java.Lang
{
    using Android.Runtime;

    /// <summary>The root of the Java classes; without a Java VM the handle is only kept.</summary>
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; }
        public void Dispose() { }
    }
}

namespace Java.Net
{
    public class URI : Java.Lang.Object
    {
        readonly System.Uri _uri;
        public URI(string str) { _uri = new System.Uri(str, UriKind.RelativeOrAbsolute); }
        public override string ToString() => _uri.OriginalString;
    }
}

namespace Java.Nio
{
    /// <summary>A byte buffer over an array: Get copies from the position onwards.</summary>
    public class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] _data;
        int _position;
        public ByteBuffer(byte[] data) { _data = data; }
        public int Capacity() => _data.Length;
        public ByteBuffer Get(byte[] dst) { Array.Copy(_data, _position, dst, 0, dst.Length); _position += dst.Length; return this; }
        public ByteBuffer Clear() { _position = 0; return this; }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string? Name { get; }
    }
}
