namespace ProtoBuf
{
	public enum DataFormat
	{
		Default = 0,
		ZigZag = 1,
		TwosComplement = 2,
		FixedSize = 3,
		Group = 4
	}

	public interface IExtensible
	{
		IExtension GetExtensionObject(bool createIfMissing);
	}

	/// <summary>
	/// Each Begin call returns a stream that is passed back to the matching End call.
	/// </summary>
	public interface IExtension
	{
		System.IO.Stream BeginAppend();
		void EndAppend(System.IO.Stream stream, bool commit);
		System.IO.Stream BeginQuery();
		void EndQuery(System.IO.Stream stream);
		int GetLength();
	}

	public enum ImplicitFields
	{
		None = 0,
		AllPublic = 1,
		AllFields = 2
	}

	/// <summary>
	/// None is 0, so an unset prefix style means no prefix.
	/// </summary>
	public enum PrefixStyle
	{
		None = 0,
		Base128 = 1,
		Fixed32 = 2,
		Fixed32BigEndian = 3
	}

	internal enum TimeSpanScale
	{
		Days = 0,
		Hours = 1,
		Minutes = 2,
		Seconds = 3,
		Milliseconds = 4,
		Ticks = 5,
		/// <summary>
		/// MinMax is 15, not 6, so it does not follow Ticks by one.
		/// </summary>
		MinMax = 15
	}
}

namespace ProtoBuf.Meta
{
	public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);

	public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}

namespace ProtoBuf.Serializers
{
	internal interface IProtoTypeSerializer : IProtoSerializer
	{
		bool HasCallbacks(ProtoBuf.Meta.TypeModel.CallbackType callbackType);
		bool CanCreateInstance();
		object CreateInstance(ProtoReader source);
		void Callback(object value, ProtoBuf.Meta.TypeModel.CallbackType callbackType, SerializationContext context);
	}

	internal interface ISerializerProxy
	{
		IProtoSerializer Serializer { get; }
	}
}
