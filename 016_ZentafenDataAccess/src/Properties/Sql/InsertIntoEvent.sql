INSERT INTO "Event" ("EventId", "ObjectId", "Time", "Description")
VALUES (nextval('event_eventid_seq'), @p1, @p2, @p3) RETURNING "EventId";
