using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class LabelDetail
    {
       
        
        /// <summary>
        /// Label records (i.e. Identifier).
        /// </summary>
       [Key] public Guid Id { get; set; }

        /// <summary>
        /// Store inherited system foreground color of the label
        /// </summary>
        public int Foreground { get; set; }

        /// <summary>
        /// Store inherited system background color of the label
        /// </summary>
        public int Background { get; set; }

        /// <summary>
        /// Store Label Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a reference to the Label event belongs to.
        /// </summary>
        public virtual ICollection<Label> Labels { get; set; }

        public LabelDetail()
        {
            Labels = new HashSet<Label>();
        }
    }
}
