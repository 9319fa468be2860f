namespace Ayuda.Properties
{
	/// <summary>
	/// Properties/Resources.resx のリソースを取得する。
	/// </summary>
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					resourceMan = new global::System.Resources.ResourceManager("Ayuda.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// 実行ボタンの画像
		/// </summary>
		internal static global::System.Drawing.Bitmap run {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("run")));
			}
		}
	}
}
