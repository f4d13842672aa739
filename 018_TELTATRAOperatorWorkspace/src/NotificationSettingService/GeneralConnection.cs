using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.OperatorWorkspace.Models;
using TELTATRA.OperatorWorkspace.Services;

namespace TELTATRA.OperatorWorkspace.NotificationSettingService
{
    public class GeneralConnection : NotificationSettingBase
    {
        private readonly GeneralConnectionDto _dto;
        private string _type;
        private Guid _schedule;

        public GeneralConnection(GeneralConnectionDto dto)
        {
            _dto = dto;
            Id = dto.Id;
            Name = dto.Name;
            _type = dto.Type;
            _schedule = dto.Schedule;
            Roles = new Collection<Guid>(dto.Roles.ToList());
            RolesCollection.CollectionChanged += (s, e) => RaisePropertyChanged(nameof(RolesAsString));
            UpdateRolesCollection();
        }

        public Guid Id { get; }

        public string Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }

        public Guid Schedule
        {
            get { return _schedule; }
            set
            {
                _schedule = value;
                RaisePropertyChanged(nameof(Schedule));
                RaisePropertyChanged(nameof(ScheduleName));
            }
        }

        public string ScheduleName => Schedules.FirstOrDefault(s => s.Id == Schedule)?.Name;

        public IEnumerable<ScheduleDto> Schedules => SchedulesManager.Default.Cache;

        public Collection<Guid> Roles { get; }

        public ObservableCollection<Role> RolesCollection { get; } = new ObservableCollection<Role>();

        public string RolesAsString => string.Join(", ", RolesCollection.Select(r => r.Name));

        public bool IsDirty { get; set; }

        public void UpdateRolesCollection()
        {
            RolesCollection.Clear();
            foreach (var role in RolesManager.Default.Cache.Where(r => Roles.Contains(r.Id)))
            {
                RolesCollection.Add(role);
            }
            RaisePropertyChanged(nameof(RolesCollection));
        }

        public GeneralConnectionDto ToDto()
        {
            var dto = new GeneralConnectionDto
            {
                Id = Id,
                CreatedDate = _dto.CreatedDate,
                LastModifiedDate = _dto.LastModifiedDate,
                Version = _dto.Version,
                Name = Name,
                Description = _dto.Description,
                Type = Type,
                Acknowledgeable = _dto.Acknowledgeable,
                ConnectionString = _dto.ConnectionString,
                Schedule = Schedule,
                ContactId = _dto.ContactId
            };
            foreach (var role in Roles)
            {
                dto.Roles.Add(role);
            }
            foreach (var label in _dto.Labels)
            {
                dto.Labels.Add(label);
            }
            return dto;
        }
    }
}
