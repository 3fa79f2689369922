/*
 * A Windows Forms window with one button that sends a fixed request to a cloud PDF DRM web service
 * and shows the reply. The button's click handler builds a long GET query string from hard-coded
 * parameters and passes it to ExecuteCloudAPI. ExecuteCloudAPI makes a blocking request, reads the
 * whole response body into a string and writes a trimmed URL and the body to debug output. The
 * handler then shows that string in a message box. Nothing is kept between clicks, and each click
 * builds the URL again from scratch.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private string ExecuteCloudAPI(string strURL)
        {
            Debug.WriteLine(strURL == null ? null : strURL.Split('?')[0]);

            WebRequest wrGETURL;

            // Create picks the request type from the URL scheme, so an http URL gives an HTTP
            // request, which uses GET by default.
            wrGETURL = WebRequest.Create(strURL);

            // This waits for the server's reply. For HTTP requests, a failure status or a network
            // error is thrown as a WebException, which this method does not catch.
            WebResponse objResponse = wrGETURL.GetResponse();
            StreamReader sr = new StreamReader(objResponse.GetResponseStream());

            // Reads the full body as text, so the caller gets the whole reply in a single string.
            String strResult = sr.ReadToEnd();
            // Closing the reader also closes the response stream. Closing the response then frees
            // the connection for later requests.
            sr.Close();
            objResponse.Close();

            Debug.WriteLine(strResult);

            return strResult;
        }

        /// <summary>
        /// Wired to the button's Click event in InitializeComponent. It runs on the UI thread, so
        /// the form does not respond until the request finishes.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The base URL already ends in '?', so the first parameter is added without '&' and
            // every later one starts with '&'.
            string strURL = "http://online.telrevo.com/app/pdfdrm/web/upload.php?";

            strURL += "InputFileType=WebURL";
            strURL += "&WebFileURL=http://files.example/examples/cloud-api/sample2.pdf";
            strURL += "&Email=support@mail.example";
            strURL += "&PasswordForInputPDFFile=123";
            strURL += "&UserPassword=YOUR_USER_PASSWORD";
            strURL += "&OwnerPassword=YOUR_OWNER_PASSWORD";
            strURL += "&PDFCompatibility=6";

            strURL += "&perm_allowprinting=on";
            strURL += "&perm_modify=on";
            strURL += "&perm_high_quality_printing=on";
            strURL += "&perm_allow_comment=on";
            strURL += "&perm_fill_forms=on";
            strURL += "&perm_content_extraction=on";
            strURL += "&perm_document_assembly=on";
            strURL += "&perm_copy_content=on";
            strURL += "&perm_clearText_metadata=on";
            strURL += "&perm_accessibility=on";
            strURL += "&linearize=on";

            strURL += "&TelreVoDRM_IsNeedInternet=ON";
            strURL += "&TelreVoDRM_ClientTimeZone=0";

            strURL += "&Check_TelreVoDRM_LogonID_01=ON";
            strURL += "&TelreVoDRM_LogonID_01=Demo";
            strURL += "&Check_TelreVoDRM_Password_01=ON";
            strURL += "&TelreVoDRM_Password_01=Demo";

            strURL += "&Check_TelreVoDRM_ExpireAfterDate=ON";
            // Values are added exactly as written. Values with reserved characters are already
            // encoded, using '%XX' escapes and '+' for spaces.
            strURL += "&TelreVoDRM_ExpireAfterDate=2018%2F03%2F21+12%3A10";
            strURL += "&TelreVoDRM_DenyPrint=ON";
            strURL += "&TelreVoDRM_DenyClipCopy=ON";
            strURL += "&TelreVoDRM_DenySave=ON";
            strURL += "&TelreVoDRM_DenySaveAs=ON";
            strURL += "&Check_TelreVoDRM_SetIdleTime=ON";
            strURL += "&TelreVoDRM_SetIdleTime=300";
            strURL += "&Check_TelreVoDRM_CloseAfterSeconds=ON";
            strURL += "&TelreVoDRM_CloseAfterSeconds=300";
            strURL += "&Check_TelreVoDRM_TitleOfMessage=ON";
            strURL += "&TelreVoDRM_TitleOfMessage=TelreVo+DRM+Reader";
            strURL += "&Check_TelreVoDRM_DescriptionOfMessage=ON";
            strURL += "&TelreVoDRM_DescriptionOfMessage=Welcome+to+use+TelreVo+DRM+Reader%2C+if+you+have+any+question+for+this+document%2C+please+feel+free+contact+us+at+%27support%40mail.example%27+email+address.";
            strURL += "&Check_TelreVoDRM_ExpireAfterViews=ON";
            strURL += "&TelreVoDRM_ExpireAfterViews=10";

            strURL += "&Check_TelreVoDRM_ExpirePrintCount=ON";
            strURL += "&TelreVoDRM_ExpirePrintCount=10";
            strURL += "&Check_TelreVoDRM_SetInvalidPWCount=ON";
            strURL += "&TelreVoDRM_SetInvalidPWCount=10";
            // This flag is sent with no value parameter. The disk and USB values below are sent
            // empty.
            strURL += "&Check_TelreVoDRM_PDFExpiryDelete=ON";
            strURL += "&TelreVoDRM_LimitDiskID=";
            // The IP check is OFF, yet the IP value is still sent.
            strURL += "&Check_TelreVoDRM_LimitIP=OFF";
            strURL += "&TelreVoDRM_LimitIP=203.0.113.170";
            strURL += "&TelreVoDRM_LimitUSBDriveID=";

            strURL += "&TextWatermark_Text=TelreVo";
            // Colours are six hex digits, in the same form as the transparent colour and line
            // colour below.
            strURL += "&TextWatermark_Color=FF0000";
            strURL += "&TextWatermark_X=1";
            strURL += "&TextWatermark_Y=1";
            strURL += "&TextWatermark_OffsetX=0";
            strURL += "&TextWatermark_OffsetY=0";
            strURL += "&TextWatermark_FontName=Arial";
            strURL += "&TextWatermark_FontSize=0";
            strURL += "&TextWatermark_Opacity=50";
            strURL += "&TextWatermark_Rotate=45";


            // The image address sits inside a query value, so ':' and '/' are sent as %3A and %2F
            // to keep them from being read as part of the outer URL.
            strURL += "&ImageWatermark_File=http%3A%2F%2Ffiles.example%2Fimages%2Fcoffee.jpg";
            strURL += "&ImageWatermark_X=1";
            strURL += "&ImageWatermark_Y=1";
            strURL += "&ImageWatermark_OffsetX=0";
            strURL += "&ImageWatermark_OffsetY=0";
            strURL += "&ImageWatermark_Width=0";
            strURL += "&ImageWatermark_Height=0";
            strURL += "&ImageWatermark_Scale=100";
            strURL += "&ImageWatermark_Opacity=50";
            strURL += "&ImageWatermark_Rotate=0";
            strURL += "&ImageWatermark_TransparentColor=000000";

            
            
            strURL += "&PDFWatermark_File=http%3A%2F%2Ffiles.example%2Fimages%2Fpdf%2FStandardBusiness.pdf";
            strURL += "&PDFWatermark_PDFPage=1";
            strURL += "&PDFWatermark_X=1";
            strURL += "&PDFWatermark_Y=1";
            strURL += "&PDFWatermark_OffsetX=0";
            strURL += "&PDFWatermark_OffsetY=0";
            strURL += "&PDFWatermark_Width=100";
            strURL += "&PDFWatermark_Height=100";
            strURL += "&PDFWatermark_Scale=100";
            strURL += "&PDFWatermark_Opacity=50";
            strURL += "&PDFWatermark_Rotate=0";

            // The endpoints (100,100) and (500,100) share the same Y, so the line is horizontal
            // and 400 units long.
            strURL += "&LineWatermark_X1=100";
            strURL += "&LineWatermark_Y1=100";
            strURL += "&LineWatermark_X2=500";
            strURL += "&LineWatermark_Y2=100";
            strURL += "&LineWatermark_Opacity=50";
            strURL += "&LineWatermark_Rotate=0";
            strURL += "&LineWatermark_Width=10";
            strURL += "&LineWatermark_Color=FF0000";

            // Any exception from the request reaches the event handler uncaught. On success, the
            // raw response text is shown unchanged.
            string result = ExecuteCloudAPI(strURL);

            MessageBox.Show(result);
        }

    }
}
