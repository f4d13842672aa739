/*
 * A single spoken-text substitution: the original text, the text it becomes, and whether matching
 * is case sensitive. Each new item gets a fresh Guid as its Id.
 */
using System;
using LiteDB;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models;

public class SayAsItem : BaseModel
{
    private string _originalText;
    private string _convertedText;
    private bool _isCaseSensitive;

    private bool _doesOriginalTextHasError;
    private bool _selected;

    public string OriginalText
    {
        get => _originalText;
        set => SetField(ref _originalText, value);
    }

    public string ConvertedText
    {
        get => _convertedText;
        set => SetField(ref _convertedText, value);
    }

    public bool IsCaseSensitive
    {
        get => _isCaseSensitive;
        set => SetField(ref _isCaseSensitive, value);
    }

    /// <summary>
    /// Error and selection state belong to the screen only. BsonIgnore keeps them out of the LiteDB
    /// document, and they pass an extra false argument to SetField, unlike the stored fields.
    /// </summary>
    [BsonIgnore]
    public bool DoesOriginalTextHasError
    {
        get => _doesOriginalTextHasError;
        set => SetField(ref _doesOriginalTextHasError, value, false);
    }

    [BsonIgnore]
    public bool Selected
    {
        get => _selected;
        set => SetField(ref _selected, value, false);
    }

    public SayAsItem()
    {
        Id = Guid.NewGuid();
    }
}
