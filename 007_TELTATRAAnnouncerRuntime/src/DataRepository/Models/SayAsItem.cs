/*
 * A single substitution entry that maps OriginalText to ConvertedText and can be case-sensitive.
 * It also carries two flags that are not stored.
 */
using LiteDB;
using System;

namespace TELTATRA.Announcer.Runtime.DataRepository.Models
{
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
        /// BsonIgnore keeps this flag, and Selected below, out of the LiteDB document. Both are set
        /// through SetField with an extra false argument.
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

        /// <summary>
        /// Each new item gets a fresh random Guid as its Id, so items created in memory are told
        /// apart before they are saved.
        /// </summary>
        public SayAsItem()
        {
            this.Id = Guid.NewGuid();
        }
    }
}
