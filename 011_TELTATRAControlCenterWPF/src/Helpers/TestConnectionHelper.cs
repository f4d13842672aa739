/*
 * Runs a staged connection test of the navigation service, the dispatcher module and its log
 * database, then shows the results in a dialog. TestConfiguration resolves DispatcherManager from
 * the application's service host and runs ExecuteTest on the thread pool. Each stage runs only
 * after the previous one succeeded and sets its own flag. Any exception is logged, and the result
 * dialog is shown in every case from the flags held in the instance fields.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Configuration;
using TELTATRA.ControlCenter.WPF.DTOs;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Helpers;

public class TestConnectionHelper :  ITestConnection
{
    private bool _navigationIsConnected;
    private bool _dispatcherIsConnected;
    private bool _statusIsConnected;
    private bool _sqlIsConnected;

    public TestConnectionHelper()
    {
        _navigationIsConnected = _dispatcherIsConnected = _statusIsConnected = _sqlIsConnected = false;
    }

    public async Task TestConfiguration(TestConnectionDto testConnectionDto)
    {
        try
        {
            var dispatcherManager = App.ServiceHost.Services.GetService<DispatcherManager>();
            // Task.Run unwraps the Task returned by the lambda, so the await waits for the whole
            // test and rethrows its exceptions into the catch below.
            await Task.Run( () => ExecuteTest(testConnectionDto, dispatcherManager));
        }
        catch (Exception e)
        {
            Logger.LogException(e, message: $"Error executing tests for {testConnectionDto.NavigationHost}:{testConnectionDto.NavigationPort}");
        }
        finally
        {
            ShowTestConfigurationResultView();
        }
    }

    private async Task ExecuteTest(TestConnectionDto testConnectionDto, DispatcherManager dispatcherManager)
    {
        //Navigation service
        var getModulesResult = await dispatcherManager.GetNavigationModules(testConnectionDto.NavigationHost, testConnectionDto.NavigationPort);
        _navigationIsConnected = getModulesResult.Succeeded;
        if(!_navigationIsConnected) {
            return;
        }
        // The module is matched by exact, case-sensitive FriendlyName; without it the dispatcher
        // and SQL flags keep their current values.
        var dispatcher = getModulesResult.Result?.FirstOrDefault(m => m.FriendlyName.Equals("Dispatcher"));
        if(dispatcher == null) {
            return;
        }

        var getConnectionString = await dispatcherManager.GetLogDatabaseConnectionString(dispatcher);
        _dispatcherIsConnected = getConnectionString.Succeeded;
        var getConStringResult = getConnectionString.Result;
        // Two result levels: the outer one says whether the dispatcher answered, the inner one
        // whether it returned a connection string; both must succeed before the database is tried.
        if(!_dispatcherIsConnected || !getConStringResult.Succeeded)
        {
            return;
        }

        _sqlIsConnected = await TestLogDBConnection(getConStringResult.Result);
    }

    /// <summary>
    /// Returns true only when a connection opens; a null or empty string, or any exception from
    /// construction or opening, gives false. A created connection is closed and disposed in every
    /// case.
    /// </summary>
    private async Task<bool> TestLogDBConnection(string connectionString)
    {
        SqlConnection connection = null;
        if (string.IsNullOrEmpty(connectionString))
        {
            return false;
        }
        try
        {
            connection = new SqlConnection(connectionString);
            await connection.OpenAsync();
        }
        catch
        {
            return false;
        }
        finally
        {
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
            }
        }
        return true;
    }

    /// <summary>
    /// Each false flag gets a failure message from Message_TestFail filled with the service's name;
    /// the dialog offers only the accept button.
    /// </summary>
    private void ShowTestConfigurationResultView()
    {
        var view = new TestConfigurationView()
        {
            NavigationIsConnected = _navigationIsConnected,
            DispatcherIsConnected = _dispatcherIsConnected,
            StatusIsConnected = _statusIsConnected,
            SqlIsConnected = _sqlIsConnected
        };
        if(!_navigationIsConnected)
        {
            view.NavigationMessage = string.Format(ControlCenterStringResources.Message_TestFail, "Navigation");
        }
        if(!_dispatcherIsConnected)
        {
            view.DispatcherMessage = string.Format(ControlCenterStringResources.Message_TestFail, "Dispatcher");
        }
        if(!_statusIsConnected)
        {
            view.StatusMessage = string.Format(ControlCenterStringResources.Message_TestFail, "Status");
        }
        if(!_sqlIsConnected)
        {
            view.SqlMessage = string.Format(ControlCenterStringResources.Message_TestFail, "Log DB");
        }
        PresentationCore.Helpers.DialogHelper.ShowWindow(ControlCenterStringResources.Label_ConnectTestResult, view, resizable: false, acceptAndCancel: true, hideCancel: true);
    }
}
