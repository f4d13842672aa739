/*
 * Holds a single token string in a positional record, so two instances are equal exactly when
 * their token strings are equal.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Forms;

using TELTATRA.ControlCenter.WPF.Windows;
using TELTATRA.Contracts.DCO.CoreModels;
using TELTATRA.BusinessCore;
using TELTATRA.BusinessCore.Models.Core;
using TELTATRA.Contracts.BCO.ExceptionHandling;
using TELTATRA.BusinessCore.Tables.DbReadersWriters;
using TELTATRA.BusinessCore.Models.DB.Tables;
using TELTATRA.Contracts.DCO.Incidents;
using TELTATRA.Contracts.DCO.Addressbook;
using TELTATRA.BusinessCore.CrossWindowTasks;
using TELTATRA.Contracts.BCO.GlobalHelpers;
using TELTATRA.Contracts.BCO.ImageConversion;

using NAudio.Wave;
using TELTATRA.Extensions;
namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

/// <summary>
/// The parameter becomes an init-only property named token, which can be read but not reassigned
/// after construction.
/// </summary>
public record TokenRecord(string token);
