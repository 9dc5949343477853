/*
 * Stored-procedure calls for authentication and account lookup: admin login, client login with
 * social-provider flags, password change and recovery, an email-exists check and a user fetch by
 * email. Each method passes a lambda to SQLHelpers.ExecuteCommand, which provides the connection
 * con; the lambda builds a SqlParameter list, attaches it with SQLHelpers.AttachParameters and
 * runs the procedure. Reads return a DataSet from SQLHelpers.FillRecordsAsync, and writes return 1
 * after ExecuteScalarAsync completes. The class is static with no shared state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Entity;
using System.Threading.Tasks;

namespace DAL
{
    public static class Login
    {        
        /// <summary>
        /// Sends the machine signature, IP address, user name and password to
        /// Profile.uspAdminUserLogin and returns its result sets; deciding whether the login
        /// succeeded is left to the caller reading the DataSet.
        /// </summary>
        public async static Task<DataSet> LoginMethod(LoginRequestModel loginRequest)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMachineSignature", loginRequest.machineSignature));
                sParams.Add(new SqlParameter("@pMachineIP", loginRequest.IPAddress));
                sParams.Add(new SqlParameter("@pUserName", loginRequest.username));
                sParams.Add(new SqlParameter("@pPassword", loginRequest.password));
                SqlCommand sCommand = new SqlCommand("Profile.uspAdminUserLogin", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // The rename happens only when exactly one table comes back; with zero tables, or
                // with two or more, every table keeps its default name, so callers cannot rely on
                // rootNode in those cases.
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "rootNode";
                }
                return ds;
            });
        }
        /// <summary>
        /// Returns 1 once Profile.uspAdminChangePassword completes; the password is passed exactly
        /// as held in the model, with no transformation here.
        /// </summary>
        public async static Task<int> ChangePassword(ChangePasswordModel changePasswordRequest)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", changePasswordRequest.profileID));
                sParams.Add(new SqlParameter("@pPassword", changePasswordRequest.password));
                SqlCommand sCommand = new SqlCommand("Profile.uspAdminChangePassword", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
        /// <summary>
        /// Follows the same pattern as ChangePassword but calls Profile.uspRecoverPassword, keyed
        /// by the UserID argument.
        /// </summary>
        public async static Task<int> RecoverPassword(int UserID, string Password)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", UserID));
                sParams.Add(new SqlParameter("@pPassword", Password));
                SqlCommand sCommand = new SqlCommand("Profile.uspRecoverPassword", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
        public async static Task<int> CheckEmailExist(string EmailID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pEmailID", EmailID));
                SqlCommand sCommand = new SqlCommand("Profile.uspCheckForEmailID", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The scalar is converted to text and parsed; if it is not an integer, TryParse
                // leaves result at 0, so a non-numeric reply reads the same as an answer of 0. For
                // example, a scalar of 1 gives 1 and a scalar of "yes" gives 0.
                object response = await sCommand.ExecuteScalarAsync();
                int.TryParse(response.ToString(), out result);
                return result;
            });
        }
        public async static Task<DataSet> GetUserByEmail(string email)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pEmailID", email));
                SqlCommand sCommand = new SqlCommand("Profile.uspGetUserByEmailID", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Only a single returned table is renamed, and here the name is Profile rather
                // than rootNode.
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "Profile";
                }
                return ds;
            });
        }
        /// <summary>
        /// Works like LoginMethod but calls Profile.uspClientLogin, adding the isGoogle and
        /// isFacebook flags and AppID unchanged; the same exactly-one-table rename rule applies.
        /// </summary>
        public async static Task<DataSet> LoginClient(LoginRequestModel loginRequest,bool isGoogle,bool isFacebook,string AppID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMachineSignature", loginRequest.machineSignature));
                sParams.Add(new SqlParameter("@pMachineIP", loginRequest.IPAddress));
                sParams.Add(new SqlParameter("@pUserName", loginRequest.username));
                sParams.Add(new SqlParameter("@pPassword", loginRequest.password));
                sParams.Add(new SqlParameter("@pIsGoogle", isGoogle));
                sParams.Add(new SqlParameter("@pIsFacebook", isFacebook));
                sParams.Add(new SqlParameter("@pAppID", AppID));
                SqlCommand sCommand = new SqlCommand("Profile.uspClientLogin", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "rootNode";
                }
                return ds;
            });

        }
    }
}
