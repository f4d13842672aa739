/*
 * Holds a single token string in a positional record, so two instances are equal exactly when
 * their token strings are equal.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Forms;


using NAudio.Wave;
using TELTATRA.Extensions;
namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

/// <summary>
/// The parameter becomes an init-only property named token, which can be read but not reassigned
/// after construction.
/// </summary>
public record TokenRecord(string token);
