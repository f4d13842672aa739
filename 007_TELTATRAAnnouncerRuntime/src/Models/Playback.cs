/*
 * Holds a fixed pair of a Guid id and a Task, both set once in the constructor.
 */
using System;
using System.Threading.Tasks;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models
{
    public class Playback
    {
        public Guid Id { get; }
        public Task Task { get; }

        public Playback(Guid id, Task task) {
            this.Id = id;
            this.Task = task;
        }
    }
}
