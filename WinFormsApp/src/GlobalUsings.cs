global using Buffer30 = d.Buffer30;
global using Buffer200 = d.Buffer200;
