/*
 * Maps page data objects to their WinForms display controls and back, and writes or reads a list
 * of pages as XML. getPageControl and getControlPage are mirror-image type switches over eleven
 * page and control pairs, and each falls back to a NoPage when the type is unknown or a cast
 * fails. saveCloneList and loadCloneList both use getTypes, so the same ten page subclasses are
 * registered with XmlSerializer in both directions. A subclass missing from that list can be
 * neither written nor read back. Failures come back as values rather than exceptions: false on
 * save, and null or an empty list on load.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
namespace MyPage
{
	/// <summary>
	/// Summary description for GUIMatrixPageBuilder.
	/// </summary>
	public static class GUIMatrixPageBuilder
	{
		#region Methoden

		/// <summary>
		/// Picks the control by exact runtime type, so a subclass of one of these pages does not
		/// match its parent's branch. A null page throws from GetType before the try and reaches
		/// the caller.
		/// </summary>
		public static Control getPageControl(IData.IPage ipgPage)
		{
			Control ctlControl = new NoPageControl();
			((NoPageControl)ctlControl).PageData = new NoPage();

			Type tpeType = ipgPage.GetType();

			try
			{

				if (tpeType == typeof(NoPage))
				{
					ctlControl = new NoPageControl();
					((NoPageControl)ctlControl).PageData = (NoPage)ipgPage;
				}
				else if (tpeType == typeof(InfoPage))
				{
					ctlControl = new InfoPageControl();
					((InfoPageControl)ctlControl).PageData = (InfoPage)ipgPage;
				}
				else if (tpeType == typeof(TextPage))
				{
					ctlControl = new TextPageControl();
					((TextPageControl)ctlControl).PageData = (TextPage)ipgPage;
				}
				else if (tpeType == typeof(IndexPage))
				{
					ctlControl = new IndexPageControl();
					((IndexPageControl)ctlControl).PageData = (IndexPage)ipgPage;
				}
				else if (tpeType == typeof(MeterPage))
				{
					ctlControl = new MeterPageControl();
					((MeterPageControl)ctlControl).PageData = (MeterPage)ipgPage;
				}
				else if (tpeType == typeof(DatePage))
				{
					ctlControl = new DatePageControl();
					((DatePageControl)ctlControl).PageData = (DatePage)ipgPage;
				}
				else if (tpeType == typeof(FloatPage))
				{
					ctlControl = new FloatPageControl();
					((FloatPageControl)ctlControl).PageData = (FloatPage)ipgPage;
				}
				else if (tpeType == typeof(ListPage))
				{
					ctlControl = new ListPageControl();
					((ListPageControl)ctlControl).PageData = (ListPage)ipgPage;
				}
				else if (tpeType == typeof(DoubleListPage))
				{
					ctlControl = new DoubleListPageControl();
					((DoubleListPageControl)ctlControl).PageData = (DoubleListPage)ipgPage;
				}
				else if (tpeType == typeof(NumberPage))
				{
					ctlControl = new NumberPageControl();
					((NumberPageControl)ctlControl).PageData = (NumberPage)ipgPage;
				}
				else if (tpeType == typeof(LinkPage))
				{
					ctlControl = new LinkPageControl();
					((LinkPageControl)ctlControl).PageData = (LinkPage)ipgPage;
				}
				else	//wichtig, weil z.B. PageError keine der o.g. Seiten ist
				{
					// This cast succeeds only for a subclass of NoPage; any other page type throws
					// InvalidCastException and is handled by the catch below.
					ctlControl = new NoPageControl();
					((NoPageControl)ctlControl).PageData = (NoPage)ipgPage;
				}
			}
			catch (Exception exception)
			{
				// Any failure, including a PageData setter that throws while filling the control,
				// yields an empty NoPageControl whose fresh NoPage carries the exception.
				ctlControl = new NoPageControl();
				((NoPageControl)ctlControl).PageData = new NoPage();
				((NoPageControl)ctlControl).PageData.Exception = exception;
			}
			return ctlControl;
		}

        /// <summary>
        /// Reverse of getPageControl: reads PageData back from a control by exact type. Here
        /// GetType is inside the try, so a null control yields a NoPage holding the
        /// NullReferenceException instead of throwing.
        /// </summary>
        public static IData.IPage getControlPage(Control ctlControl)
		{
			IData.IPage ipgPage = null;
            try
            {
                Type tpeType = ctlControl.GetType();

                if (tpeType == typeof(NoPageControl))
                {
                    ipgPage = ((NoPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(InfoPageControl))
                {
                    ipgPage = ((InfoPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(TextPageControl))
                {
                    ipgPage = ((TextPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(IndexPageControl))
                {
                    ipgPage = ((IndexPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(MeterPageControl))
                {
                    ipgPage = ((MeterPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(DatePageControl))
                {
                    ipgPage = ((DatePageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(FloatPageControl))
                {
                    ipgPage = ((FloatPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(ListPageControl))
                {
                    ipgPage = ((ListPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(DoubleListPageControl))
                {
                    ipgPage = ((DoubleListPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(NumberPageControl))
                {
                    ipgPage = ((NumberPageControl)ctlControl).PageData;
                }
                else if (tpeType == typeof(LinkPageControl))
                {
                    ipgPage = ((LinkPageControl)ctlControl).PageData;
                }
                else	//wichtig, weil z.B. PageError keine der o.g. Seiten ist
                {
                    // Only a subclass of NoPageControl passes this cast; any other control goes to
                    // the catch.
                    ipgPage = ((NoPageControl)ctlControl).PageData;
                }
            }
            catch (Exception exception)
            {
                ipgPage = new NoPage();
                ((NoPage)ipgPage).Exception = exception;
            }
			return ipgPage;
		}

		/// <summary>
		/// Returns false instead of throwing on any failure, such as an unwritable path or a list
		/// element whose type is not in getTypes.
		/// </summary>
		public static bool saveCloneList(string strPath, List<ValidPage> arlCloneList)
		{
			bool bolSuccessful = true;
			try
			{
				saveObject(strPath, arlCloneList, arlCloneList.GetType(), getTypes());
			}
			catch (Exception)
			{
				bolSuccessful = false;
			}
			return bolSuccessful;			
		}

		/// <summary>
		/// FileMode.Create truncates an existing file on open, so an error during Serialize leaves
		/// a partly written file at the path.
		/// </summary>
		private static void saveObject(string strFilePath, Object objObject, Type tpyType, Type[] tpyExtraTypes)
		{
			FileStream fileStream = null;

			XmlSerializer xmlSerializer = new XmlSerializer(tpyType, tpyExtraTypes);

			try
			{
				fileStream = File.Open(strFilePath, FileMode.Create, FileAccess.Write);
				xmlSerializer.Serialize(fileStream, objObject);
			}
			finally
			{
				//schließt auch im Fehlerfall den Stream
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// Extra types for XmlSerializer, so that elements of List&lt;ValidPage&gt; are written and
		/// read as their concrete subclasses. NoPage is not among them.
		/// </summary>
		private static Type[] getTypes()
		{
			Type[] tpeObjects = new Type[10];
			tpeObjects[0] = typeof(DatePage);
			tpeObjects[1] = typeof(DoubleListPage);
			tpeObjects[2] = typeof(FloatPage);
			tpeObjects[3] = typeof(IndexPage);
			tpeObjects[4] = typeof(InfoPage);
			tpeObjects[5] = typeof(LinkPage);
			tpeObjects[6] = typeof(ListPage);
			tpeObjects[7] = typeof(MeterPage);
			tpeObjects[8] = typeof(NumberPage);
			tpeObjects[9] = typeof(TextPage);
			return tpeObjects;
		}


		/// <summary>
		/// Returns null when the file does not exist or the serializer cannot be built. Because
		/// loadObject swallows read errors, it returns an empty list when the file exists but its
		/// content cannot be parsed.
		/// </summary>
		public static List<ValidPage> loadCloneList(string strPath)
		{
			List<ValidPage> arlCloneList = null;
			try
			{
				if (File.Exists(strPath))
				{
					arlCloneList = (List<ValidPage>)loadObject(strPath, typeof(List<ValidPage>), getTypes());
				}
			}
			catch (Exception)
			{
			}
			return arlCloneList;
		}

		private static Object loadObject(string strFilePath, Type tpyType, Type[] tpyExtraTypes)
		{
			// Created first so that a failed or skipped read still returns an empty instance; this
			// requires a public parameterless constructor on tpyType.
			Object objObject = Activator.CreateInstance(tpyType);

			if (File.Exists(strFilePath))
			{
				FileStream fileStream = null;

				XmlSerializer xmlSerializer = new XmlSerializer(tpyType, tpyExtraTypes);

				try
				{
					fileStream = File.Open(strFilePath, FileMode.Open, FileAccess.Read);
					XmlReaderSettings xrsSettings = new XmlReaderSettings();
					// A document containing a DTD raises an exception, which the catch below turns
					// into the empty result. The null resolver stops the reader from resolving
					// external references.
					xrsSettings.DtdProcessing = DtdProcessing.Prohibit;
					xrsSettings.XmlResolver = null;
					using (XmlReader xmlReader = XmlReader.Create(fileStream, xrsSettings))
					{
						objObject = xmlSerializer.Deserialize(xmlReader);
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (fileStream!=null)
					{
						fileStream.Close();
					}
				}
			}
			return objObject;
		}
		#endregion
	}
}
