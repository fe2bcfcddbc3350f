/*
 * Delegate for deserializing an instance from a DataReader, plus four log severity levels.
 */
namespace tabtoy
{
	public delegate void DeserializeHandler<T>(T ins, DataReader reader);


	/// <summary>
	/// 日志输出分级
	/// </summary>
	public enum LogLevel
	{
		Debug,

		Info,

		Warnning,

		Error,
	}
}
