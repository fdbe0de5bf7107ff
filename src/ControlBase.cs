/*
 * Gives user controls a path prefix that falls back to PageBase.UrlBase, read lazily, unless one
 * is assigned first.
 */
namespace BrowserClientWeb
{
	using System.Web;
	using System.Web.UI;

	public class ControlBase : System.Web.UI.UserControl
	{
		private string basePathPrefix = null;

		public string PathPrefix
		{
			get
			{
				if (basePathPrefix == null)
				{
					basePathPrefix = PageBase.UrlBase;
				}
				return basePathPrefix;
			}
			set
			{
				basePathPrefix = value;
            }
		}

	}
}
