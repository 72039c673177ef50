UPDATE "Event" SET "ObjectId" = @p1, "Time" = @p2, "Description" = @p3 WHERE "EventId" = @p4;
