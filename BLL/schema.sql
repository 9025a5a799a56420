-- The quiz's tables, as the DAL (src/DAL.cs) maps them, and a short quiz.
CREATE TABLE IF NOT EXISTS "Questions" ("QuestionID" int PRIMARY KEY, "Text" text NOT NULL);
CREATE TABLE IF NOT EXISTS "Options" ("OptionID" int PRIMARY KEY, "QuestionID" int NOT NULL REFERENCES "Questions", "Text" text NOT NULL);
CREATE TABLE IF NOT EXISTS "Answers" ("QuestionID" int REFERENCES "Questions", "AnswerID" int REFERENCES "Options", PRIMARY KEY ("QuestionID", "AnswerID"));
INSERT INTO "Questions" VALUES (1, 'Which service keeps messages for a worker role?'), (2, 'Which service keeps entities by PartitionKey and RowKey?') ON CONFLICT DO NOTHING;
INSERT INTO "Options" VALUES (11, 1, 'Queue'), (12, 1, 'Table'), (21, 2, 'Queue'), (22, 2, 'Table') ON CONFLICT DO NOTHING;
INSERT INTO "Answers" VALUES (1, 11), (2, 22) ON CONFLICT DO NOTHING;
