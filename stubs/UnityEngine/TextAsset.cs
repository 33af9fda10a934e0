// Stand-in of the Unity engine (headless): TextAsset (a text or binary file under Resources/).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		string str;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			str = text ?? "";
			data = System.Text.Encoding.UTF8.GetBytes(str);
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			data = bytes;
		}

		public string text
		{
			get
			{
				if (str == null)
				{
					// UTF-8, without a byte order mark
					bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
					str = bom ? System.Text.Encoding.UTF8.GetString(data, 3, data.Length - 3) : System.Text.Encoding.UTF8.GetString(data);
				}
				return str;
			}
		}

		public override string ToString() { return text; }
	}
}
