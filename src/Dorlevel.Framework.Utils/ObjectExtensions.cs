/*
 * Extension helpers for UTF-8 conversion between strings and byte arrays in both directions, and a
 * non-null test for any object.
 */
using System.Text;

namespace Dorlevel.Framework.Utils.Extensions
{
	public static class ObjectExtensions
	{
		public static byte[] ToByteArray(this string value)
		{
			return Encoding.UTF8.GetBytes(value);
		}

		public static string FromByteArrayToString(this byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		public static bool Assigned(this object value)
		{
			return value != null;
		}
	}
}
