/*
 * Records client login and component details in the database on the first load of the page.
 * Page_Load calls DumpComponentInfoInDB, which picks where the parameters come from: a Base64
 * payload when type is 1, a TDES-decrypted payload when type is 2, or the raw query string
 * otherwise. The chosen collection is logged through MaskPassword. Its sComponentInfo value is
 * then split into records on '~' and each record into twelve '|' fields, and each record is sent
 * to a stored procedure. Per-record values live in instance fields that each iteration overwrites.
 */
using System;
using FT.GenericBL;
using FT.TradingBL;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Specialized;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

public partial class FrontEnd_DumpComponentInfoInDB : FT.BasePageUI
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the initial request writes records, so a postback of the same page does not insert
        // them again.
        if (!Page.IsPostBack)
        {
            DumpComponentInfoInDB();
        }
    }

    int nLoginStatusCode = -1;
    /// <summary>
    /// intResponse and bSuccess are overwritten for every record, so the returned value reflects
    /// only the last stored procedure call that completed.
    /// </summary>
    int intResponse;
    bool bSuccess;
    /// <summary>
    /// These fields hold the twelve parts of the record currently being written and are reused on
    /// every loop iteration.
    /// </summary>
    string szUserID;
    string szGroupID;
    string szComponentType;
    string szMACId;
    string szIPAddress;
    string szLastLoginTime;
    string szServerName;
    string szCompName;
    string szCompVersion;
    string szCompProductVersion;
    string szCompModifiedDate;

    string DBIP = "";
    string DBName = "";
    string DBUID = "";
    string DBPWD = "";

    string sComponentInfo = string.Empty;
    string szCompSize = "0";

    static string strProduct = string.Empty;


    /// <summary>
    /// Starts empty and is replaced by whichever parameter source the request selects.
    /// </summary>
    NameValueCollection nvQS = new NameValueCollection();
    public bool DumpComponentInfoInDB()
    {
        // When a "param" key is present nothing is written and bSuccess keeps its default of
        // false.
        if (Request.QueryString["param"] == null)
        {
            #region try block

            try
            {
                string prmType = Request.QueryString["type"];
                if (prmType == "1" || prmType == "2")
                {
                    if (Request.QueryString["enct"] != null)
                    {
                        string encStr = Request.QueryString["enct"];
                        #region New Code
                        //1-ALS
                        if (prmType == "1")
                        {
                            string decQS = string.Empty;

                            byte[] decodedBytes = null;
                            // A malformed Base64 string is swallowed, which leaves decQS empty.
                            // The parsed collection is then empty and no record is written.
                            try
                            {
                                decodedBytes = Convert.FromBase64String(encStr);
                            }
                            catch
                            { }
                            if (decodedBytes != null)
                            {
                                decQS = System.Text.Encoding.ASCII.GetString(decodedBytes);
                            }

                            ErrorLog.WriteLog("DumpComponentInfoInDB.aspx", "3.DumpComponentInfoInDBParameter", MaskPassword(HttpUtility.ParseQueryString(decQS)));
                            nvQS = HttpUtility.ParseQueryString(decQS);
                        }
                        //2-WAVE
                        else if (prmType == "2")
                        {
                            nvQS = HttpUtility.ParseQueryString(CommonMethods.DecryptTDES(encStr, ConfigManager.WAVE_API_KEY));
                            ErrorLog.WriteLog("DumpComponentInfoInDB.aspx", "2.DumpComponentInfoInDBParameter", MaskPassword(nvQS));
                        }
                        #endregion
                    }
                    #region OLD Code
                    else
                    {
                        // Without enct, type 1 or 2 reads its fields straight from the query
                        // string, the same as any other type.
                        nvQS = Request.QueryString;
                        ErrorLog.WriteLog("DumpComponentInfoInDB.aspx", "1.Backworrd Compatible", MaskPassword(nvQS));
                    }
                    #endregion
                }
                else
                {
                    nvQS = Request.QueryString;
                    ErrorLog.WriteLog("DumpComponentInfoInDB.aspx", "1.Backworrd Compatible", MaskPassword(nvQS));
                }

                if(nvQS["DBIP"] != null)
                {
                    DBIP = nvQS["DBIP"].Trim();
                }
                if (nvQS["DBName"] != null)
                {
                    DBName = nvQS["DBName"].Trim();
                }
                if (nvQS["DBUID"] != null)
                {
                    DBUID = nvQS["DBUID"].Trim();
                }
                if (nvQS["DBPWD"] != null)
                {
                    DBPWD = nvQS["DBPWD"].Trim();
                }
                if (nvQS["sComponentInfo"] != null)
                {
                    // Turns literal %20 sequences that survive query-string decoding into spaces.
                    sComponentInfo = nvQS["sComponentInfo"].Trim().Replace("%20", " ");
                }


                // Update Connection string depends upon configuration.
                string connString = GenericConfigManager.ODIN_CONN_STRING;

                Database ODINDB = DatabaseFactory.CreateDatabase(connString, true);

                // For example, "a|…~b|…" gives two records. A lone record with no '~', or an empty
                // value, yields a one-element array that the Length > 1 test skips.
                string[] detectClientInfoArray = sComponentInfo.Trim().Split('~');

                if (detectClientInfoArray.Length > 1)
                {
                    foreach (string detectClientInfo in detectClientInfoArray)
                    {
                        string[] detectClientInfoSub = detectClientInfo.Trim().Split('|');

                        // Fields are positional, indexes 0 to 11. A record with fewer than twelve
                        // parts throws here, for example the empty entry after a trailing '~'. The
                        // catch below then ends the loop, and records written before it stay
                        // written.
                        szUserID = detectClientInfoSub[0];
                        szGroupID = detectClientInfoSub[1];
                        szComponentType = detectClientInfoSub[2];
                        szMACId = detectClientInfoSub[3];
                        szIPAddress = detectClientInfoSub[4];
                        szLastLoginTime = detectClientInfoSub[5];
                        szServerName = detectClientInfoSub[6];
                        szCompName = detectClientInfoSub[7];
                        szCompVersion = detectClientInfoSub[8];
                        szCompProductVersion = detectClientInfoSub[9];
                        szCompModifiedDate = detectClientInfoSub[10];
                        szCompModifiedDate = szCompModifiedDate.Replace("%20", " ");
                        szCompSize = detectClientInfoSub[11];


                        // Arguments are matched by position, so their order must follow the stored
                        // procedure's parameter list. A non-numeric size makes Convert.ToInt32
                        // throw.
                        intResponse = ODINDB.ExecuteNonQuery("stp_AddUpdateClientLoginAndComponentInfo",
                                 szUserID,
                                 szGroupID,
                                 szComponentType,
                                 szMACId,
                                 szIPAddress,
                                 szLastLoginTime,
                                 szServerName,
                                 szCompName,
                                 szCompVersion,
                                 szCompProductVersion,
                                 szCompModifiedDate,
                                 Convert.ToInt32(szCompSize));

                        // A result of zero counts as failure; any other value counts as success.
                        if (intResponse == 0)
                        {
                            bSuccess = false;
                        }
                        else
                        {
                            bSuccess = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Every exception is logged and swallowed, so the caller only sees bSuccess as it
                // stood after the last completed record.
                FT.LogWriter.WriteLog("DumpComponentInfoInDB.aspx", "Page_Load", ex.ToString(), "FE");
            }
            #endregion
        }
        return bSuccess;
    }

    private static string MaskPassword(NameValueCollection values)
    {
        // A collection from ParseQueryString is writable and renders key=value pairs in its
        // ToString. Copying into it lets the password be masked without changing the caller's
        // collection, which may be the read-only Request.QueryString.
        NameValueCollection copy = HttpUtility.ParseQueryString(string.Empty);
        if (values != null)
        {
            copy.Add(values);
        }
        if (copy["DBPWD"] != null)
        {
            // Only DBPWD is masked; every other value is logged as given.
            copy["DBPWD"] = "****";
        }
        return copy.ToString();
    }
}
