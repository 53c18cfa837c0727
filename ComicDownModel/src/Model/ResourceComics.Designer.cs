namespace Model
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class ResourceComics
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal ResourceComics ()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals (resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager ("Model.ResourceComics", typeof(ResourceComics).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static byte[] GZipedAllComics {
			get {
				object obj = ResourceManager.GetObject ("GZipedAllComics", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static string Manmankan_GetServer {
			get {
				return ResourceManager.GetString ("Manmankan_GetServer", resourceCulture);
			}
		}
	}
}
