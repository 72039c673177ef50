INSERT INTO "Object" ("ObjectId", "ClassId", "SubClassId", "PublicId", "Name", "SiteId", "Origin")
VALUES (nextval('object_objectid_seq'), @p1, @p2, @p3, @p4, @p5, @p6) RETURNING "ObjectId";
