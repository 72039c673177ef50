UPDATE "Object" SET "ClassId" = @p1, "SubClassId" = @p2, "PublicId" = @p3, "Name" = @p4, "SiteId" = @p5, "Origin" = @p6 WHERE "ObjectId" = @p7;
