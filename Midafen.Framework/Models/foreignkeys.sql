ALTER TABLE [dbo].[Groups] ADD CONSTRAINT [FK_Groups_Applications] FOREIGN KEY ([AppId]) REFERENCES [dbo].[Applications] ([Id])
GO
ALTER TABLE [dbo].[Groups] ADD CONSTRAINT [FK_Groups_StandardGroups] FOREIGN KEY ([StdGroupId]) REFERENCES [dbo].[StandardGroups] ([Id])
GO
ALTER TABLE [dbo].[Permissions] ADD CONSTRAINT [FK_Permissions_Applications] FOREIGN KEY ([AppId]) REFERENCES [dbo].[Applications] ([Id])
GO
ALTER TABLE [dbo].[Permissions] ADD CONSTRAINT [FK_Permissions_StandardGroups] FOREIGN KEY ([StdGroupId]) REFERENCES [dbo].[StandardGroups] ([Id])
GO
ALTER TABLE [dbo].[Permissions] ADD CONSTRAINT [FK_Permissions_StandardRoles] FOREIGN KEY ([StdRoleId]) REFERENCES [dbo].[StandardRoles] ([Id])
GO
ALTER TABLE [dbo].[Permissions] ADD CONSTRAINT [FK_Permissions_Users] FOREIGN KEY ([UserId]) REFERENCES [dbo].[Users] ([Id])
GO
ALTER TABLE [dbo].[Roles] ADD CONSTRAINT [FK_Roles_Applications] FOREIGN KEY ([AppId]) REFERENCES [dbo].[Applications] ([Id])
GO
ALTER TABLE [dbo].[Roles] ADD CONSTRAINT [FK_Roles_StandardRoles] FOREIGN KEY ([StdRoleId]) REFERENCES [dbo].[StandardRoles] ([Id])
GO
