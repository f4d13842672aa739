using System;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.OperatorWorkspace.NotificationSettingService
{
    public class Role
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public static Role FromRoleDto(RoleDto roleDto)
        {
            return new Role { Id = roleDto.Id, Name = roleDto.Name };
        }
    }
}
