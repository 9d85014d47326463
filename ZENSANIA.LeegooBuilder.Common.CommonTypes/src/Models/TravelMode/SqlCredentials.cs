using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

/// <summary>
/// Models the SQL credentials that will be used to connect to SQL Server
/// </summary>
[DataContract]
public sealed class SqlCredentials
{
    /// <summary>
    /// Gets/sets the SQL Server host name, IP addr. or FQDN/URL
    /// </summary>
    [DataMember]
    public string ServerName { get; set; }

    /// <summary>
    /// Gets/sets the name of the Master database app/company database
    /// </summary>
    [DataMember]
    public string DatabaseName { get; set; }

    /// <summary>
    /// Gets/sets the authentication mode SQL Server/SQL Server or Windows/SQl server (integrated security)
    /// </summary>
    [DataMember]
    public SqlServerAuthenticationMode SqlServerAuthenticationMode { get; set; }

    /// <summary>
    /// Gets/sets the user name
    /// </summary>
    [DataMember]
    public string UserName { get; set; }

    /// <summary>
    /// Gets/sets the password
    /// </summary>
    [DataMember]
    public string Password { get; set; }

    #region constructors

    /// <summary>Creates a new instance of the <see cref="SqlCredentials"/> class.</summary>
    public SqlCredentials()
    { }

    /// <summary>Creates a new instance of the <see cref="SqlCredentials"/> class.</summary>
    public SqlCredentials(string serverName, string databaseName, SqlServerAuthenticationMode sqlServerAuthenticationMode, string userName, string password)
    {
        this.ServerName = serverName;
        this.DatabaseName = databaseName;
        this.SqlServerAuthenticationMode = sqlServerAuthenticationMode;
        this.UserName = userName;
        this.Password = password;
    }

    #endregion

    #region methods

    /// <summary>
    /// Assigns the specified property values
    /// </summary>
    public void Assign(SqlCredentials sourceSqlCredentials)
    {
        // Copies every field including the password; a null source throws.
        ServerName = sourceSqlCredentials.ServerName;
        DatabaseName = sourceSqlCredentials.DatabaseName;
        SqlServerAuthenticationMode = sourceSqlCredentials.SqlServerAuthenticationMode;
        UserName = sourceSqlCredentials.UserName;
        Password = sourceSqlCredentials.Password;
    }

    #endregion

    #region ToString

    /// <inheritdoc />
    public override string ToString()
    {
        // Integrated and other modes carry no user name, so only SqlServerAuthentication shows the
        // user.
        if (SqlServerAuthenticationMode != SqlServerAuthenticationMode.SqlServerAuthentication)
        {
            return ServerName;
        }
        // Only the user name and server are shown, never the password, so this text can be written
        // to logs.
        return UserName + "@" + ServerName;
    }

    #endregion
}
