// Stand-in for Java.Interop (JniPeerMembers and its method/field accessors, JNI references and
// argument values, IJavaPeerable and the binding attributes). There is no Java VM here: a JNI call
// does nothing and returns default.
using System;

namespace Java.Interop
{
    /// <summary>
    /// The interface and the structs only hold a handle or a value; JniObjectReference ignores its
    /// reference type. Every JniPeerMembers accessor returns default or does nothing, so a
    /// binding's reads get zero, false or a null handle instead of a value from Java.
    /// </summary>
    public interface IJavaPeerable
    {
    }

    public enum JniObjectReferenceType
    {
        Invalid = 0,
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Invalid)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    public struct JniArgumentValue
    {
        readonly long value;

        public JniArgumentValue(IntPtr value) { this.value = (long)value; }

        public JniArgumentValue(bool value) { this.value = value ? 1 : 0; }

        public JniArgumentValue(int value) { this.value = value; }

        public JniArgumentValue(long value) { this.value = value; }
    }

    public class JniType
    {
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            ManagedPeerType = managedPeerType;
        }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; } = new JniType();

        public JniInstanceMethods InstanceMethods { get; } = new JniInstanceMethods();

        public JniStaticMethods StaticMethods { get; } = new JniStaticMethods();

        public JniStaticFields StaticFields { get; } = new JniStaticFields();

        public sealed class JniInstanceMethods
        {
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => default;

            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

            public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }

            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
        }

        public sealed class JniStaticMethods
        {
            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) { }

            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => default;

            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => default;
        }

        public sealed class JniStaticFields
        {
            public int GetInt32Value(string encodedMember) => default;

            public bool GetBooleanValue(string encodedMember) => default;

            public JniObjectReference GetObjectValue(string encodedMember) => default;

            public void SetValue(string encodedMember, int value) { }

            public void SetValue(string encodedMember, bool value) { }

            public void SetValue(string encodedMember, JniObjectReference value) { }
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) { }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
    }
}
