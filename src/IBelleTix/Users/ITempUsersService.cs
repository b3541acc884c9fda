/*
 * Creates a temporary user in the given tenant and returns its Guid.
 */
using System;

namespace IBelleTix.Users
{
    public interface ITempUsersService
    {
        Guid CreateUser(Guid IdTenant);
    }
}
