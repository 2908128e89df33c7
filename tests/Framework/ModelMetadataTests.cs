/*
 * For each data context, opens a MidafenSqlConnection and takes the three metadata locations from
 * its entity connection string. They are loaded as conceptual, then store, then mapping, because
 * the mapping collection is built from the other two. GenerateViews must report no errors, and the
 * conceptual model must hold one container named after the context class. Each entity type must
 * match exactly one listed class, whose scalar and navigation attributes must agree with it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Objects.DataClasses;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Midafen.Framework;
using Midafen.Framework.Enums;
using Midafen.Framework.Models;
using Xunit;
using EdmEntityType = System.Data.Entity.Core.Metadata.Edm.EntityType;

namespace Melmeno.Tests.Framework
{
    /// <summary>
    /// EF4 cannot load metadata under Mono, so the Framework models are checked with EF6's
    /// metadata loader: the files MidafenSqlConnection puts into the connection must load, map
    /// onto each other, and describe the entity classes the contexts query.
    /// </summary>
    public class ModelMetadataTests
    {
        /// <summary>
        /// The classes that may back any entity type in the three models; each conceptual entity
        /// type must match exactly one of them through its EdmEntityType attribute.
        /// </summary>
        private static readonly Type[] EntityClasses =
        {
            typeof(Login), typeof(Midafen.Framework.Models.Logging), typeof(Application), typeof(Group), typeof(Permission),
            typeof(Role), typeof(StandardGroup), typeof(StandardRole), typeof(User),
        };

        [Theory]
        [InlineData(typeof(LoginEntities), "Login")]
        [InlineData(typeof(EfaEntities), "Efa")]
        [InlineData(typeof(LoggingEntities), "Logging")]
        public void ModelLoadsMapsAndDescribesTheEntityClasses(Type contextType, string databaseName)
        {
            using (var connection = new MidafenSqlConnection(contextType, ESqlVersion.Server2008, databaseName, "user", "password"))
            {
                // The metadata value holds three pipe-separated paths, taken here as conceptual,
                // store and mapping, in that order.
                var metadata = new EntityConnectionStringBuilder(connection.EntityConnection.ConnectionString).Metadata.Split('|');
                var assembly = contextType.Assembly;

                var conceptual = new EdmItemCollection(new[] { XmlReader.Create(assembly.GetManifestResourceStream(metadata[0].Replace("res://*/", string.Empty))) });
                var store = new StoreItemCollection(new[] { XmlReader.Create(metadata[1]) });
                var mapping = new StorageMappingItemCollection(conceptual, store, new[] { XmlReader.Create(assembly.GetManifestResourceStream(metadata[2].Replace("res://*/", string.Empty))) });
                var errors = new List<EdmSchemaError>();
                // View generation checks the mapping against both models and collects problems
                // into the list, which must stay empty.
                mapping.GenerateViews(errors);
                Assert.Empty(errors);

                var container = conceptual.GetItems<EntityContainer>().Single();
                Assert.Equal(contextType.Name, container.Name);
                foreach (var entityType in conceptual.GetItems<EdmEntityType>())
                {
                    // Single throws when no class, or more than one, carries the entity type's
                    // namespace and name, so each entity type needs exactly one matching class.
                    AssertDescribes(entityType, EntityClasses.Single(type => IsClassOf(type, entityType)));
                }
            }
        }

        /// <summary>
        /// A match needs both the namespace and the name, since the same name may occur in
        /// different namespaces.
        /// </summary>
        private static bool IsClassOf(Type type, EdmEntityType entityType)
        {
            var attribute = type.GetCustomAttribute<EdmEntityTypeAttribute>();
            return attribute.NamespaceName == entityType.NamespaceName && attribute.Name == entityType.Name;
        }

        private static void AssertDescribes(EdmEntityType entityType, Type entityClass)
        {
            var scalars = entityClass.GetProperties()
                .Select(property => new { property, attribute = property.GetCustomAttribute<EdmScalarPropertyAttribute>() })
                .Where(item => item.attribute != null)
                .ToList();
            // Sorting both name lists ignores declaration order but still fails on a missing or
            // extra scalar property.
            Assert.Equal(scalars.Select(item => item.property.Name).OrderBy(name => name), entityType.Properties.Select(property => property.Name).OrderBy(name => name));
            foreach (var item in scalars)
            {
                var property = entityType.Properties[item.property.Name];
                // The model property must be primitive, and its CLR type must equal the class
                // property's type.
                Assert.Equal(item.property.PropertyType, ((PrimitiveType)property.TypeUsage.EdmType).ClrEquivalentType);
                // Key membership and nullability from the attribute must agree with the model for
                // every scalar.
                Assert.Equal(item.attribute.EntityKeyProperty, entityType.KeyMembers.Contains(property.Name));
                Assert.Equal(item.attribute.IsNullable, property.Nullable);
            }

            var navigations = entityClass.GetProperties()
                .Select(property => new { property, attribute = property.GetCustomAttribute<EdmRelationshipNavigationPropertyAttribute>() })
                .Where(item => item.attribute != null)
                .ToList();
            // The counts are compared because the name lookups below only start from the class's
            // navigation properties.
            Assert.Equal(navigations.Count, entityType.NavigationProperties.Count);
            foreach (var item in navigations)
            {
                var navigation = entityType.NavigationProperties[item.property.Name];
                // The relationship's full name is its namespace, a dot and its name, built the
                // same way from the attribute.
                Assert.Equal(item.attribute.RelationshipNamespaceName + "." + item.attribute.RelationshipName, navigation.RelationshipType.FullName);
                Assert.Equal(item.attribute.TargetRoleName, navigation.ToEndMember.Name);
            }
        }
    }
}
